/*
 * Builds an empty SQLite schema for wallet data and returns the connection still open. Create
 * builds a connection from the converter's connection string and passes it to CreateTables, which
 * opens it and runs five CREATE TABLE statements in turn: wallet, category, card, attached_file
 * and embedded_file. On success the caller owns the open connection and must close it. On any
 * failure Create closes it and rethrows.
 */
namespace WltSQLiteConverter
{
    using System;
    using System.Data.SQLite;

    /// <summary><para>It provides methods for creating sqlite database.</para></summary>
    public class CreateSQLiteDatabase
    {
        /// <summary><para>Initializes a new instance of the <see cref="CreateSQLiteDatabase"/> class.</para></summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public CreateSQLiteDatabase() { }

        /// <summary>Creates a sqlite database</summary>
        /// <param name="p_Path">path to sqlite database file</param>
        /// <returns>connection object</returns>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static SQLiteConnection Create(string p_Path)
        {
            var connection = new SQLiteConnection(Converter.GetConnectionString(p_Path));
            try
            {
                return CreateTables(connection);
            }
            catch
            {
                // Close has its own try so that an error while closing cannot replace the
                // exception raised during table creation.
                try
                {
                    connection.Close();
                }
				catch { }
                // A bare throw rethrows the original exception and keeps its stack trace.
                throw;
            }
        }

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static SQLiteConnection CreateTables(SQLiteConnection p_Connection)
        {
            // The connection must be opened before any command runs, because ADO.NET throws when a
            // command executes on a closed connection.
            p_Connection.Open();

            var command = p_Connection.CreateCommand();
            // SQLite treats sizes such as INTEGER(1) or INTEGER(4) only as type names, so any
            // integer can be stored. Integer affinity turns DEFAULT '0' into the integer 0.
            // wallet_id, declared as plain INTEGER PRIMARY KEY, is assigned automatically when an
            // insert omits it.
            command.CommandText =
                "CREATE TABLE wallet (wallet_id INTEGER PRIMARY KEY, database_version INTEGER NOT NULL, " +
                    "password_hint TEXT, is_no_password INTEGER(1) NOT NULL DEFAULT '0', " +
                    "turn_off_no_password_nag INTEGER(1) NOT NULL DEFAULT '0', " +
                    "password_attempt_retry_count INTEGER(2) NOT NULL DEFAULT '0', " +
                    "password_attempt_lockout_duration INTEGER(4) NOT NULL DEFAULT '0', " +
                    "lockout_if_inactive INTEGER(1) NOT NULL DEFAULT '0', " +
                    "commit_count INTEGER(4) NOT NULL DEFAULT '0', " +
                    "password_set_time INTEGER(4) NOT NULL DEFAULT '0', " +
                    "password_hash BLOB NOT NULL," +
                    "cards_use_flex_view INTEGER NULL," +
                    "cards_show_border INTEGER NULL," +
                    "cards_show_icon INTEGER NULL," +
                    "cards_show_gradient INTEGER NULL," +
                    "cards_hidden_fields INTEGER NULL," +
                    "cards_show_hidden_fields_remember INTEGER NULL," +
                    "cards_card_shape INTEGER NULL);";

            // No transaction wraps these statements, so if a later CREATE fails, the tables
            // created before it remain in the file.
            command.ExecuteNonQuery();

            command = p_Connection.CreateCommand();
            // The 255 is concatenated into the SQL text, which gives VARCHAR(255), and SQLite does
            // not enforce that length. default_card_type defaults to -1 instead of 0.
            command.CommandText =
                "CREATE TABLE category (category_id INTEGER(8) PRIMARY KEY, " +
                    "parent_category_id INTEGER(8) NOT NULL DEFAULT '0', " +
                    "name VARCHAR(" + 255 + "), " +
                    "icon_number INTEGER NOT NULL DEFAULT '0', " +
                    "default_card_type INTEGER NOT NULL DEFAULT '-1'," +
                    "default_card_template VARCHAR(" + 255 + ") NULL, " +
                    "custom_icon_name VARCHAR(" + 255 + ") NULL); ";

            command.ExecuteNonQuery();

            command = p_Connection.CreateCommand();

            // category_id is required, but no foreign key is declared, so a card row can name a
            // category that does not exist.
            command.CommandText =
                "CREATE TABLE card (card_id INTEGER(8) PRIMARY KEY, " +
                    "category_id INTEGER(8) NOT NULL, " +
                    "name VARCHAR(" + 255 + "), " +
                    "icon_number INTEGER NULL, " +
                    "custom_icon_name VARCHAR(" + 255 + ") NULL, " +
                    "type INTEGER NOT NULL, " +
                    "background_color INTEGER NULL, " +
                    "text_color INTEGER NULL, " +
                    "show_border INTEGER NULL, " +
                    "show_icon INTEGER NULL, " +
                    "show_scroll_bars INTEGER NULL, " +
                    "show_gradient INTEGER NULL, " +
                    "use_flex_view INTEGER NULL, " +
                    "bitmap_position INTEGER NULL, " +
                    "card_corner INTEGER, " +
                    "show_hidden_fields INTEGER NULL, " +
                    "show_hidden_fields_remember INTEGER NULL, " +
                    "shortcut_source_card_id INTEGER NOT NULL DEFAULT '0', " +
                    "template_name VARCHAR(" + 255 + ") NULL, " +
                    "encrypted_data_hash BLOB NOT NULL, " +
                    "encrypted_data BLOB NOT NULL); ";

            command.ExecuteNonQuery();

            command = p_Connection.CreateCommand();

            // The composite key allows one row per slot of each card, so inserting the same
            // card_id and slot a second time fails. embedded_file_id may be NULL.
            command.CommandText =
                "CREATE TABLE attached_file (card_id INTEGER(8) NOT NULL, " +
                    "slot INTEGER NOT NULL, " +
                    "name VARCHAR(" + 260 + ") NOT NULL, " +
                    "embedded_file_id INTEGER NULL," +
                    "PRIMARY KEY (card_id, slot))";
            command.ExecuteNonQuery();

            command = p_Connection.CreateCommand();
            // embedded_file_id, declared as plain INTEGER PRIMARY KEY, aliases the rowid, so
            // SQLite assigns it when an insert omits it.
            command.CommandText =
                "CREATE TABLE embedded_file (embedded_file_id INTEGER PRIMARY KEY, size INTEGER NOT NULL, hash BLOB NOT NULL, data BLOB NOT NULL)";
            command.ExecuteNonQuery();

            return p_Connection;
        }
    }
}
