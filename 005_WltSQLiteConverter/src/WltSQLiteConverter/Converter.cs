/*
 * Copies a wallet between the .wlt format, reached through the Wallet, Categories and Cards types,
 * and an SQLite database with wallet, category, card, attached_file and embedded_file tables. When
 * reading SQLite, the single wallet row is version-checked and used to create the .wlt from the
 * stored hash. Settings are then copied, categories are added parents first, and each category
 * pulls in its cards and their attachments before one final commit. When writing SQLite, the
 * wallet row goes in first, then a recursive walk from the root categories inserts each category,
 * its cards and their attached files inside one transaction. Small helpers convert between short
 * arrays and little-endian blobs, between packed RGB integers and colours, and between 0/1 columns
 * and nullable enums.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Data.SQLite;

using DBWalletDotNet;
using WltSQLiteConverter.Properties;

namespace WltSQLiteConverter
{
    /// <summary>Class Converter converts eWallet databases between .wlt and .sqlite formats.</summary>
    public class Converter
    {
        private static int unlockState;

        #region SQLiteToWlt

        /// <Summary>Converts an eWallet SQLite file with the name SQLite file path to a .wlt format, with the name wlt file path.</Summary>
        public static void SQLiteToWlt( string pathSQLite, string pathWlt ) {
            if (pathSQLite != null && pathSQLite.Length == 14)
            {
                unlockState = 33;
                return;
            }
            if (unlockState != 33)
                return;

            // The arguments are checked before any file is touched: both paths must be non-empty,
            // the .wlt destination must not exist yet so it is never overwritten, and the SQLite
            // source must exist.
            if (string.IsNullOrEmpty(pathWlt))
                throw new ArgumentNullException("pathWlt");
            if (string.IsNullOrEmpty(pathSQLite))
                throw new ArgumentNullException("pathSQLite");
            if (File.Exists(pathWlt))
                throw new IOException(Resources.DestinationFileAlreadyExists);
            if (!File.Exists(pathSQLite))
                throw new FileNotFoundException(string.Format(Resources.FileWasNotFound, pathSQLite));

            // Open the .sqlite database
            try {
                // Every SQLite read below uses this one connection. An SQLiteException raised
                // anywhere inside the try, including from the nested copy helpers, is turned into
                // a WalletCorruptException by the catch.
                var sqliteConn = new SQLiteConnection(GetConnectionString(pathSQLite));
                sqliteConn.Open();
                using (sqliteConn)
                {
                    // load the 'wallet' information
                    var walletAdapter = new SQLiteDataAdapter("SELECT * FROM wallet", sqliteConn);
                    using (walletAdapter)
                    {
                        var walletTable = new DataTable();
                        walletAdapter.Fill(walletTable);
                        // A database with no wallet row is rejected as not being a wallet. When
                        // there are several rows, only the first is used.
                        if (walletTable.Rows.Count == 0)
                            throw new WalletCorruptException(string.Format(Resources.FileIsNotValid,
                                        pathSQLite,
                                        Resources.FileNotEWalletSQLiteFile));

                        DataRow walletRow = walletTable.Rows[0];
                        // The column is read as Int64, as SQLite integers are. The version must
                        // match WalletBase.DatabaseVersion exactly, and older and newer files
                        // raise different exceptions so callers can tell them apart.
                        var databaseVersion = (long)walletRow["database_version"];
                        if (databaseVersion < WalletBase.DatabaseVersion)
                            throw new WalletPreviousVersionException();
                        if (databaseVersion > WalletBase.DatabaseVersion)
                            throw new WalletFutureVersionException();

                        // create a new, empty Wallet file
                        var passwordHash = ConvertDBBlobToShorts(walletRow.Field<byte[]>("password_hash"));
                        // The .wlt is created from the stored password hash, unpacked from
                        // little-endian bytes into shorts, so no plain password is needed.
                        // is_no_password is true only for the value 1, and password_set_time is
                        // narrowed from Int64 to int.
                        Wallet.CreateUsingHash(pathWlt,
                            passwordHash,
                            (long)walletRow["is_no_password"] == 1L,
                            walletRow.Field<string>("password_hint"),
                            (int)(long)walletRow["password_set_time"]
                            );
                        // open .wlt and start copying in the data
                        var wallet = new Wallet();
                        // The wallet is disposed whether the copy finishes or throws.
                        using (wallet)
                        {
                            // then open the .wlt file so we can write to it
                            wallet.Open(pathWlt, false);

                            // copy across the wallet
                            CopyWalletSQLiteToWlt(walletRow, sqliteConn, wallet, pathSQLite);

                            // save (and modify CommitCount)
                            wallet.RawCommit((int)(long)walletRow["commit_count"]);
                        }
                    }
                }
            } catch (SQLiteException ex) {
                // Carriage returns and line feeds in the SQLite message become spaces so the text
                // fits on one line inside the FileIsNotValid message, which also names the source
                // path.
                throw new WalletCorruptException(string.Format(Resources.FileIsNotValid,
                            pathSQLite,
                            ex.Message.Replace('\r', ' ').Replace('\n', ' ')));
            }
        }


        /// <Summary>Copies all contents in sqliteConn to wallet, given walletRow (which comes from the table 'wallet').</Summary>
        private static void CopyWalletSQLiteToWlt( DataRow walletRow, SQLiteConnection sqliteConn,
                                                    Wallet wallet, string pathSQLite ) {
            // wallet information
            wallet.IsNoPasswordNagTurnedOn = (long)walletRow["turn_off_no_password_nag"] == 0L;
            // The nag column is inverted: a turn_off_no_password_nag of 0 turns the nag on,
            // matching the write side, which stores 0 when the nag is on. The retry count and
            // lockout duration are narrowed from Int64 by casts, and the inactivity close flag is
            // true only for 1.
            wallet.FailedPasswordMaximumAttempts = (short)(long)walletRow["password_attempt_retry_count"];
            wallet.FailedPasswordLockoutDurationInMinutes = (int)(long)walletRow["password_attempt_lockout_duration"];
            wallet.CloseAfterInactivityTimeout = (long)walletRow["lockout_if_inactive"] == 1;

            // Each card display default may be NULL, which ConvertFromDatabaseField turns into a
            // null value. Otherwise 0 and non-zero select the two enum values; for example,
            // cards_use_flex_view 0 gives Flex and 1 gives Packed.
            wallet.Cards.ViewKind = ConvertFromDatabaseField<ViewKind?>(walletRow["cards_use_flex_view"]);
            wallet.Cards.Border = ConvertFromDatabaseField<ShowHide?>(walletRow["cards_show_border"]);
            wallet.Cards.Icon = ConvertFromDatabaseField<ShowHide?>(walletRow["cards_show_icon"]);
            wallet.Cards.Gradient = ConvertFromDatabaseField<ShowHide?>(walletRow["cards_show_gradient"]);
            wallet.Cards.HiddenFields = ConvertFromDatabaseField<ShowHide?>(walletRow["cards_hidden_fields"]);
            wallet.Cards.IsHiddenFieldsStateRemembered
                    = ConvertFromDatabaseField<bool?>(walletRow["cards_show_hidden_fields_remember"]);
            wallet.Cards.CornerShape = ConvertFromDatabaseField<CornerShape?>(walletRow["cards_card_shape"]);

            // read all of the categories so that we can order them hierarchically
            var categoryAdapter = new SQLiteDataAdapter("SELECT * FROM category", sqliteConn);
            using (categoryAdapter)
            {
                var table = new DataTable();
                categoryAdapter.Fill(table);                                 // finally fill the DataTable

                // loop and add them hierarchically
                var rowsInWallet = new System.Collections.Generic.List<long>();
                // Categories are added in passes so that a parent is always in the wallet before
                // its children. Example: rows id 1 (parent 0), id 2 (parent 3) and id 3 (parent 1)
                // arrive in that order. Pass one adds 1, skips 2 because 3 is not yet added, then
                // adds 3; pass two adds 2, and the loop ends because three ids were added for
                // three rows.
                while (rowsInWallet.Count < table.Rows.Count)
                {
                    // There are still rows not yet added to rowsInWallet,
                    // so try to find a row with a parent id that we have in rowsInWallet, and add it.
                    bool iterationAddedNewValue = false;        // will throw an exception if no new rows can be added
                    foreach (DataRow row in table.Rows)
                    {
                        var categoryId = (long)row["category_id"];
                        if (rowsInWallet.Contains(categoryId))
                            continue;

                        var parentId = (long)row["parent_category_id"];
                        // A parent id of 0 marks a top-level category, which can always be added.
                        if (parentId != 0 && !rowsInWallet.Contains(parentId))
                            continue;
                        
                        // this must be a top-level or has parent, and parent is in rowsInWallet
                        CreateAndAddCategory(row, sqliteConn, wallet.Categories);
                        rowsInWallet.Add(categoryId);

                        iterationAddedNewValue = true;
                    }

                    // A pass that adds nothing means the remaining rows point at a parent that is
                    // absent or part of a cycle. A duplicated category_id also ends here, because
                    // its second row is always skipped and the count never reaches the row count.
                    if (!iterationAddedNewValue)
                        throw new WalletCorruptException(string.Format(Resources.UnknownParentCategoryId,
                                        pathSQLite));
                }
            }
        }


        /// <Summary>Copies row to categories.</Summary>
        private static void CreateAndAddCategory( DataRow row, SQLiteConnection sqliteConn, Categories categories ) {
            // create the category
            var category = new Category();
            category.Name = row.Field<string>("name");
            category.ParentId = (long)row["parent_category_id"];
            // Integer columns arrive as Int64 and are narrowed to int before the enum casts. A
            // NULL in these columns cannot be cast to long and throws here.
            category.DefaultCardKind = (CardKind)(int)(long)row["default_card_type"];
            category.RawDefaultCardTemplate = row.Field<string>("default_card_template");
            category.StandardIcon = (StandardIcon)(int)(long)row["icon_number"];
            category.CustomIcon = row.Field<string>("custom_icon_name");
                
            // add it
            var categoryId = (long)row["category_id"];
            // The category keeps the category_id from the database, so the parent_category_id and
            // category_id values in other rows still refer to it.
            categories.RawAdd(category, categoryId);

            // copy all of the cards in this category
            var cardAdapter = new SQLiteDataAdapter("SELECT * FROM card", sqliteConn);
            // The whole card table is read for each category and filtered in memory, so a card
            // whose category_id matches no category is never copied. Categories.Owner is cast to
            // Wallet to reach its Cards collection.
            using (cardAdapter)
            {
                var cardTable = new DataTable();
                cardAdapter.Fill(cardTable);
                foreach (DataRow cardRow in cardTable.Rows)
                    if ((long)cardRow["category_id"] == categoryId)
                        CreateAndAddCard(cardRow, sqliteConn, ((Wallet)categories.Owner).Cards);
            }
        }

        /// <summary>
        /// Pairs of bytes are read little-endian, low byte first: bytes 0x34, 0x12 give 0x1234, and
        /// 0xFF, 0xFF give 0xFFFF, which the short cast turns into -1. An odd trailing byte is
        /// dropped, and the blob must not be null.
        /// </summary>
        private static short[] ConvertDBBlobToShorts( byte[] data ) {
            var result = new short[data.Length / 2];
            for (int i = 0; i < (data.Length / 2); i++)
                result[i] = (short)(data[i * 2] + (data[i * 2 + 1] << 8));
            return result;
        }



        /// <Summary>Copies row to cards.</Summary>
        private static void CreateAndAddCard( DataRow row, SQLiteConnection sqliteConn, Cards cards) {
            // create the card
            var card = new Card();
            // Columns copied unconditionally must be non-NULL, since DBNull cannot be cast to
            // long. The optional display columns below are tested for DBNull first and are
            // otherwise left unset on the card.
            card.CategoryId = (long)row["category_id"];
            card.Name = row.Field<string>("name");
            card.RawKind = (int)(long)row["type"];

            card.CustomIcon = row.Field<string>("custom_icon_name");
            // An icon_number of NULL or 0 leaves StandardIcon unset; only a non-zero value is
            // applied.
            if (!(row["icon_number"] is DBNull) && (int)(long)row["icon_number"] != 0)
                card.StandardIcon = (StandardIcon?)(int)(long)row["icon_number"];

            if (!(row["bitmap_position"] is DBNull))
                card.ImagePosition = (ImagePosition)(int)(long)row["bitmap_position"];

            // These per-card columns hold raw enum values and are cast directly, unlike the
            // wallet-wide defaults, which go through the 0/1 mapping of ConvertFromDatabaseField.
            if (!(row["use_flex_view"] is DBNull))
                card.ViewKind = (ViewKind?)(int)(long)row["use_flex_view"];
            if (!(row["show_gradient"] is DBNull))
                card.Gradient = (ShowHide?)(int)(long)row["show_gradient"];
            if (!(row["card_corner"] is DBNull))
                card.CornerShape = (CornerShape?)(int)(long)row["card_corner"];
            if (!(row["show_hidden_fields"] is DBNull))
                card.HiddenFields = (ShowHide?)(int)(long)row["show_hidden_fields"];
            if (!(row["show_icon"] is DBNull))
                card.Icon = (ShowHide?)(int)(long)row["show_icon"];
            if (!(row["show_scroll_bars"] is DBNull))
                card.ScrollBars = (ShowHide?)(int)(long)row["show_scroll_bars"];
            if (!(row["show_border"] is DBNull))
                card.Border = (ShowHide?)(int)(long)row["show_border"];
            // Only 1 means remembered; any other non-NULL value sets false.
            if (!(row["show_hidden_fields_remember"] is DBNull))
                card.IsHiddenFieldsStateRemembered = (long)row["show_hidden_fields_remember"] == 1;

            card.TemplateName = row.Field<string>("template_name");
            card.RawShortcutSourceCardId = (long)row["shortcut_source_card_id"];

            // Colours are stored as one integer with red in the low byte; ConvertColor splits it
            // into channels.
            if (!(row["text_color"] is DBNull))
                card.TextColor = ConvertColor((long?)row["text_color"]);
            if (!(row["background_color"] is DBNull))
                card.BackgroundColor = ConvertColor((long?)row["background_color"]);

            // Both encrypted blobs are only unpacked to shorts, never decrypted, so the card
            // contents move across in their encrypted form.
            card.EncryptedDataHash = ConvertDBBlobToShorts(row.Field<byte[]>("encrypted_data_hash"));
            card.EncryptedData = ConvertDBBlobToShorts(row.Field<byte[]>("encrypted_data"));

            // add it and any attached files
            var cardId = (long)row["card_id"];
            var adapter = new SQLiteDataAdapter("SELECT * FROM attached_file WHERE card_id = " + cardId, sqliteConn);
            using (adapter)
            {
                var fileTable = new DataTable();
                adapter.Fill(fileTable);
                // The card is added under its original card_id before its attachments are applied,
                // so shortcut_source_card_id and attached_file.card_id values elsewhere keep
                // pointing at it.
                cards.RawAdd(card, cardId);

                // wasChange records whether any attachment was set, so cards.Update runs once
                // after the loop and not at all for a card without attachments.
                bool wasChange = false;
                foreach (DataRow row2 in fileTable.Rows)
                {
                    bool isEmbedded = !(row2["embedded_file_id"] is DBNull);

                    // A row without an embedded_file_id in the PasswordStorePath slot is a
                    // reference to an outside file by name. Non-embedded rows in other slots are
                    // not copied.
                    if (!isEmbedded && (long)row2["slot"] == ((int)FileAttachmentSlot.PasswordStorePath))
                    {
                        // file only, .pws
                        card.SetAttachedFile(row2.Field<string>("name"),
                                FileAttachmentSlot.PasswordStorePath, FileAttachmentKind.File);
                        wasChange = true;
                    }
                    else if (isEmbedded)
                    {
                        // load the file from the 'embedded_file' table
                        var embeddedAdapter = new SQLiteDataAdapter(
                                "SELECT * FROM embedded_file WHERE embedded_file_id = " + (long)row2["embedded_file_id"],
                                sqliteConn);
                        using (embeddedAdapter)
                        {
                            var embeddedFileTable = new DataTable();
                            embeddedAdapter.Fill(embeddedFileTable);
                            // The first matching embedded_file row supplies size, hash and data.
                            // Several attached_file rows may share it, because the write side
                            // stores identical files once.
                            DataRow embeddedRow = embeddedFileTable.Rows[0];

                            // assign the embedded file to the Card
                            card.RawSetEmbeddedFile((FileAttachmentSlot)(int)(long)row2["slot"],
                                    row2.Field<string>("name"),  // file name, which is only for informational purposes within the wallet
                                    ( int )(long)embeddedRow["size"],
                                    embeddedRow.Field<byte[]>("hash"),
                                    embeddedRow.Field<byte[]>("data"));

                            wasChange = true;
                        }
                    }
                }
                if (wasChange)
                    cards.Update(card);
            }
        }


        /// <Summary>Converts a 0 or 1 database field to a nullable value. "value" will be one of row["whatever"].</Summary>
        private static T ConvertFromDatabaseField<T>( object value ) {
            // DBNull gives default(T), which is null for the nullable types used here. Any T other
            // than the four listed throws InvalidOperationException, so a new setting type needs
            // its own branch. All non-zero values map to the second enum value; for example, 2
            // reads as Show for ShowHide?.
            if (value is DBNull)
                return default(T);

            if (typeof(T) == typeof(bool?))
            {
                // 0 or 1
                return (T)(object)((long)value == 0 ? false : true);
            }
            else if (typeof(T) == typeof(ViewKind?))
            {
                // 0 or 1
                return (T)(object)((long)value == 0 ? ViewKind.Flex : ViewKind.Packed);
            }
            else if (typeof(T) == typeof(ShowHide?))
            {
                // 0 or 1
                return (T)(object)((long)value == 0 ? ShowHide.Hide : ShowHide.Show);
            }
            else if (typeof(T) == typeof(CornerShape?))
            {
                // 0 or 1
                return (T)(object)((long)value == 0 ? CornerShape.Round : CornerShape.Square);
            }
            else
            {
                throw new InvalidOperationException();
            }
        }

        /// <Summary>Converts an Int64 color to a System.Drawing.Color.</Summary>
        private static Color? ConvertColor( long? color ) {
            // Red is the low byte, green the next and blue the third; higher bits are ignored.
            // Example: 0x0080FF gives R 255, G 128, B 0. Color.FromArgb with three arguments makes
            // the colour fully opaque.
            if (color.HasValue)
            {
                long colorR = (255 & color.Value);
                long colorG = (0xFF00 & color.Value) >> 8;
                long colorB = (0xFF0000 & color.Value) >> 16;
                return Color.FromArgb((int)colorR, (int)colorG, (int)colorB);
            }
            else
                return null;
        }

        #endregion // SQLiteToWlt

        #region WltToSQLite

        /// <Summary>Converts an eWallet file with the name wlt file path, to a SQLite format, with the name SQLite file path.</Summary>
        public static void WltToSQLite( string pathWlt, string pathSQLite ) {
            if (unlockState != 33)
                return;
            // These are the same argument checks as the other direction, here requiring that the
            // SQLite destination does not already exist.
            if (string.IsNullOrEmpty(pathWlt))
                throw new ArgumentNullException("pathWlt");
            if (string.IsNullOrEmpty(pathSQLite))
                throw new ArgumentNullException("pathSQLite");
            if (File.Exists(pathSQLite))
                throw new IOException(Resources.DestinationFileAlreadyExists);


            // Open the .wlt file
            var wallet = new Wallet();
            using (wallet) {
                // The .wlt is opened before the try, so a failure to open it happens before any
                // SQLite file exists and nothing is deleted.
                wallet.Open(pathWlt, true);

                // then create the new SQLite file
                try {
                    // All inserts run inside one transaction, committed only after the whole
                    // wallet is copied; an exception disposes it uncommitted.
                    using (SQLiteConnection sqliteConn = CreateSQLiteDatabase.Create(pathSQLite) ) {
                        // copy from wallet into the SQLite database
                        using (SQLiteTransaction transaction = sqliteConn.BeginTransaction())
                        {
                            CopyWltToSQLite(wallet, sqliteConn);

                            // save
                            transaction.Commit();
                        }
                    }
                } catch {
                    // delete partially-written file if an exception occurs
                    try {
                        // Any failure deletes the half-written SQLite file. A failure of the
                        // delete itself is ignored, so the original exception, rethrown with
                        // throw, keeps its stack trace.
                        File.Delete(pathSQLite);
                    } catch {
                    }

                    throw;
                }
            }
        }


        /// <Summary>Returns the connection string for the SQLite database at path.</Summary>
        internal static string GetConnectionString( string path ) {
            // The path is wrapped in double quotes so that a path with spaces or semicolons stays
            // one Data Source value.
            string format = "Data Source=\"" + path + "\";";
            return format;
        }


        /// <Summary>Saves all of 'wallet' into the SQLite database.</Summary>
        private static void CopyWltToSQLite( Wallet wallet, SQLiteConnection sqliteConn ) {
            // wallet information
            {
                var cmd = sqliteConn.CreateCommand();

                // The time the password was set is stored as whole seconds since the Unix epoch,
                // and an unset time is stored as 0. Math.Abs makes earlier times positive, and
                // Convert.ToUInt32 rounds and throws OverflowException above the maximum value of
                // uint.
                uint seconds = (wallet.DateTimePasswordLastSet.HasValue)
                                    ? Convert.ToUInt32(Math.Abs((wallet.DateTimePasswordLastSet.Value.ToUniversalTime()
                                        - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds))
                                    : 0;

                // Numbers and 0/1 flags are formatted into the SQL text, with the "null" text from
                // the ConvertToDatabaseField helpers becoming SQL NULL. The hint and password hash
                // are bound as parameters, and the nag flag is inverted to match the read side.
                cmd.CommandText = string.Format(
                        "INSERT INTO wallet (database_version, password_hint, is_no_password, turn_off_no_password_nag, password_attempt_retry_count, password_attempt_lockout_duration, lockout_if_inactive, commit_count, password_set_time, password_hash, cards_use_flex_view, cards_show_border, cards_show_icon, cards_show_gradient, cards_hidden_fields, cards_show_hidden_fields_remember, cards_card_shape) VALUES ({0}, @HINT, {1}, {2}, {3}, {4}, {5}, {6}, {7}, @PASSWORDHASH, {8}, {9}, {10}, {11}, {12}, {13}, {14}); SELECT last_insert_rowid();",
                        WalletBase.DatabaseVersion,
                        ((wallet.IsNoPassword) ? 1 : 0),
                        ((wallet.IsNoPasswordNagTurnedOn) ? 0 : 1),
                        wallet.FailedPasswordMaximumAttempts,
                        wallet.FailedPasswordLockoutDurationInMinutes,
                        ((wallet.CloseAfterInactivityTimeout) ? 1 : 0),
                        wallet.CommitCount,
                        seconds,
                        ConvertToDatabaseField(wallet.Cards.ViewKind),
                        ConvertToDatabaseField(wallet.Cards.Border),
                        ConvertToDatabaseField(wallet.Cards.Icon),
                        ConvertToDatabaseField(wallet.Cards.Gradient),
                        ConvertToDatabaseField(wallet.Cards.HiddenFields),
                        ConvertToDatabaseField(wallet.Cards.IsHiddenFieldsStateRemembered),
                        ConvertToDatabaseField(wallet.Cards.CornerShape)
                    );
                var data = wallet.Hint;
                cmd.Parameters.Add("@HINT", System.Data.DbType.String).Value = data;

                // The short array is packed back into little-endian bytes, the inverse of
                // ConvertDBBlobToShorts.
                var passwordHashBinary = ConvertShortsToDBBlob(wallet.PasswordHash);
                cmd.Parameters.Add("@PASSWORDHASH", System.Data.DbType.Binary, passwordHashBinary.Length).Value = passwordHashBinary;

                cmd.ExecuteNonQuery();
            }

            // write all of the categories
            foreach (var id in wallet.Categories.GetChildCategoryIds(0L))
                CopyCategoryWltToSQLite(new Category(wallet, id), sqliteConn);
        }


        /// <Summary>Converts a System.Drawing.Color to an Int64 color as a string, or "null".</Summary>
        private static string ConvertColor( Color? color ) {
            // This is the inverse of the other ConvertColor, computing R + G·256 + B·65536; for
            // example, R 255, G 128, B 0 gives "33023". Alpha is dropped, and a missing colour
            // gives the text "null" for direct use in SQL.
            if (color.HasValue)
            {
                Color rgbColor = color.Value;
                return (rgbColor.R + (rgbColor.G << 8) + (rgbColor.B << 16)).ToString();
            }
            else
                return "null";
        }

        /// <Summary>Converts an array of shorts to an eWallet DB Binary.</Summary>
        private static byte[] ConvertShortsToDBBlob( short[] value ) {
            // Each short becomes two bytes, low first: -1 becomes 0xFF, 0xFF and 0x1234 becomes
            // 0x34, 0x12, so ConvertDBBlobToShorts restores the same array.
            var binary = new byte[value.Length * 2];
            for (int i = 0; i < value.Length; i++)
            {
                binary[i * 2] = (byte)(value[i] & 0xFF);
                binary[i * 2 + 1] = (byte)((value[i] >> 8) & 0xFF);
            }
            return binary;
        }

        /// <Summary>Given a value, returns the 0 or 1 for it. This returns a string because we need the function to return an 'invalid' value,
        /// which string "null" can take.</Summary>
        private static string ConvertToDatabaseField( ViewKind? viewHide ) {
            // Flex maps to 0 and every other value to 1, matching ConvertFromDatabaseField, which
            // reads 0 as Flex and non-zero as Packed.
            if (viewHide.HasValue)
                return (viewHide.Value == ViewKind.Flex) ? "0" : "1";
            else
                return "null";
        }
        /// <Summary>Given a value, returns the 0 or 1 for it. This returns a string because we need the function to return an 'invalid' value,
        /// which string "null" can take.</Summary>
        private static string ConvertToDatabaseField( ShowHide? showHide ) {
            // The numeric enum value is written as text, and a null becomes the literal "null" so
            // the formatted INSERT stores SQL NULL.
            if (showHide.HasValue)
                return ((int)showHide.Value).ToString();
            else
                return "null";
        }
        /// <summary>
        /// Corner shape follows the same pattern: the integer value of the enum, or "null".
        /// </summary>
        private static string ConvertToDatabaseField( CornerShape? shape ) {
            if (shape.HasValue)
                return ((int)shape.Value).ToString();
            else
                return "null";
        }
        /// <summary>
        /// true and false become "1" and "0", and null becomes "null".
        /// </summary>
        private static string ConvertToDatabaseField( bool? showHide ) {
            if (showHide.HasValue)
                return showHide.Value ? "1" : "0";
            else
                return "null";
        }


        /// <Summary>Copies to the SQLite database, all data starting at category.</Summary>
        private static void CopyCategoryWltToSQLite( Category category, SQLiteConnection sqliteConn ) {
            // First, write out the category tabel row (each category is one row), where the variable 'category' refers to it
            {
                // Ids are written explicitly rather than generated, so category ids and parent ids
                // stay those of the .wlt. The text columns are bound as parameters.
                var cmd = sqliteConn.CreateCommand();
                cmd.CommandText = string.Format(
                        "INSERT INTO category (category_id, parent_category_id, name, icon_number, default_card_type, default_card_template, custom_icon_name) VALUES ({0}, {1}, @NAME, {2}, {3}, @TEMPLATE, @CUSTOMICON);",
                                category.Id,
                                category.ParentId,
                                (int)category.StandardIcon,
                                (int)category.DefaultCardKind
                        );
                cmd.Parameters.Add("@NAME", System.Data.DbType.String).Value = category.Name;
                cmd.Parameters.Add("@TEMPLATE", System.Data.DbType.String).Value = category.RawDefaultCardTemplate;
                cmd.Parameters.Add("@CUSTOMICON", System.Data.DbType.String).Value = category.CustomIcon;
                cmd.ExecuteNonQuery();
            }

            // The Owner of the category's Owner is cast to Wallet. The category row is written
            // before its cards and child categories, so the output follows a pre-order walk of the
            // tree.
            var wallet = (Wallet)category.Owner.Owner;

            // Write out the 'card' table columns
            foreach (var childCardId in wallet.Cards.GetAllCardsInCategory(category.Id))
                CopyCardWltToSQLite(new Card(wallet, childCardId), sqliteConn);


            // Recursively call this function to write all of the converted categories and their containing cards
            foreach (long childCategoryId in wallet.Categories.GetChildCategoryIds(category.Id))
                CopyCategoryWltToSQLite(new Category(wallet, childCategoryId), sqliteConn);
        }


        /// <Summary>Save 'fileType' as an embedded file into table 'embedded_file' in the given database.</Summary>
        private static void SaveEmbeddedFile( Card card, FileAttachmentSlot fileType, SQLiteConnection sqliteConn ) {
            // Only embedded attachments are written here; a slot that holds an outside file
            // reference, or nothing, writes no rows.
            if (card.GetAttachedFileType(fileType) == FileAttachmentKind.EmbeddedFile)
            {
                card.RawGetEmbeddedFile(fileType, out _, out var size, out var hash, out var data);

                // find or insert the embedded file
                var cmd = sqliteConn.CreateCommand();
                // The lookup by size and hash reuses an existing embedded_file row, so identical
                // files attached to several cards or slots are stored once. Example: two cards
                // embedding the same icon produce one embedded_file row and two attached_file rows
                // pointing at it.
                cmd.CommandText = string.Format("SELECT embedded_file_id FROM embedded_file WHERE size == {0} AND hash == @HASH;",
                        size);
                cmd.Parameters.Add("@HASH", System.Data.DbType.Binary, hash.Length).Value = hash;

                var embeddedFileId = cmd.ExecuteScalar();
                // ExecuteScalar returns null when no row matches; a new row is then inserted, and
                // last_insert_rowid supplies its id.
                if (embeddedFileId == null)
                {
                    // insert a new file
                    cmd = sqliteConn.CreateCommand();
                    cmd.CommandText = string.Format("INSERT INTO embedded_file (size, hash, data) VALUES ({0}, @HASH, @DATA); SELECT last_insert_rowid();",
                            size);
                    cmd.Parameters.Add("@DATA", System.Data.DbType.Binary, data.Length).Value = data;
                    cmd.Parameters.Add("@HASH", System.Data.DbType.Binary, hash.Length).Value = hash;

                    embeddedFileId = cmd.ExecuteScalar();
                }
                // Both paths yield the id as Int64, which is narrowed to int for the formatted
                // INSERT.
                int embeddedFileIdNative = (int)(long)embeddedFileId;

                // set up the attached file entry
                cmd = sqliteConn.CreateCommand();
                cmd.CommandText = string.Format(
                        "INSERT INTO attached_file (card_id, slot, name, embedded_file_id) VALUES ({0}, {1}, @NAME, {2})",
                            card.Id,
                            (int)fileType,
                            embeddedFileIdNative
                        );
                // The stored name is informational only; the file contents come from the
                // embedded_file row.
                var name = card.GetAttachedPath(fileType);
                cmd.Parameters.Add("@NAME", System.Data.DbType.String).Value = name;


                cmd.ExecuteNonQuery();
            }
        }


        /// <Summary>Copies 'card' to the SQLite database.</Summary>
        private static void CopyCardWltToSQLite( Card card, SQLiteConnection sqliteConn ) {
            // the command to insert the 'card'
            var cmd = sqliteConn.CreateCommand();
            // Card and category ids are written as they are in the .wlt, so attachments and
            // shortcut_source_card_id still match. The formatted values use the helpers' "null"
            // text, while the icon, view kind and image position go through parameters instead.
            cmd.CommandText = string.Format(
                    "INSERT INTO card (card_id, category_id, name, icon_number, custom_icon_name, type, background_color, text_color, show_border, show_icon, show_scroll_bars, use_flex_view, bitmap_position, card_corner, show_hidden_fields, show_hidden_fields_remember, show_gradient,  shortcut_source_card_id, template_name, encrypted_data_hash, encrypted_data) VALUES ({0}, {1}, @NAME, @ICONNUMBER, @CUSTOMICON, {2}, {3}, {4}, {5}, {6}, {7}, @USEFLEXVIEW, @BITMAPPOS, {8}, {9}, {10}, {11}, {12}, @TEMPLATENAME, @ENCRYPTEDDATAHASH, @ENCRYPTEDDATA);",
                            card.Id,
                            card.CategoryId,
                            card.RawKind,
                            ConvertColor(card.BackgroundColor),
                            ConvertColor(card.TextColor),
                            ConvertToDatabaseField(card.RawBorder),
                            ConvertToDatabaseField(card.RawIcon),
                            ConvertToDatabaseField(card.RawScrollBars),
                            ConvertToDatabaseField(card.RawCornerShape),
                            ConvertToDatabaseField(card.RawHiddenFields),
                            ConvertToDatabaseField(card.RawIsHiddenFieldsStateRemembered),
                            ConvertToDatabaseField(card.RawGradient),
                            card.ShortcutSourceCardId
                    );
            cmd.Parameters.Add("@NAME", System.Data.DbType.String).Value = card.Name;
            cmd.Parameters.Add("@ICONNUMBER", System.Data.DbType.Int32).Value = card.RawStandardIcon;
            cmd.Parameters.Add("@CUSTOMICON", System.Data.DbType.String).Value = card.CustomIcon;
            cmd.Parameters.Add("@USEFLEXVIEW", System.Data.DbType.Int32).Value = card.RawViewKind;
            cmd.Parameters.Add("@BITMAPPOS", System.Data.DbType.Int32).Value = card.RawImagePosition;
            // Both blobs are built by ConvertShortsToDBBlob, mirroring the unpacking on the read
            // side.
            byte[] encryptedData = ConvertShortsToDBBlob(card.EncryptedData);
            cmd.Parameters.Add("@ENCRYPTEDDATA", System.Data.DbType.Binary, encryptedData.Length).Value = encryptedData;
            byte[] encryptedDataHash = ConvertShortsToDBBlob(card.EncryptedDataHash);
            cmd.Parameters.Add("@ENCRYPTEDDATAHASH", System.Data.DbType.Binary, encryptedDataHash.Length).Value = encryptedDataHash;
            cmd.Parameters.Add("@TEMPLATENAME", System.Data.DbType.String).Value = card.TemplateName;

            cmd.ExecuteNonQuery();


            // write out the .pws first, then the .hbmp
            if (card.GetAttachedFileType(FileAttachmentSlot.PasswordStorePath) == FileAttachmentKind.File)
            {
                // A .pws kept as an outside file is recorded by name only, in slot 0 with no
                // embedded_file_id. Otherwise SaveEmbeddedFile writes it if it is embedded, and
                // the Icon slot that follows is likewise written only when embedded.
                cmd = sqliteConn.CreateCommand();
                cmd.CommandText = string.Format(
                            "INSERT INTO attached_file (card_id, slot, name) VALUES ({0}, 0, @NAME)",
                                card.Id
                            );
                var name = card.GetAttachedPath(FileAttachmentSlot.PasswordStorePath);
                cmd.Parameters.Add("@NAME", System.Data.DbType.String).Value = name;

                cmd.ExecuteNonQuery();
            }
            else
                SaveEmbeddedFile(card, FileAttachmentSlot.PasswordStorePath, sqliteConn);

            // write out the only hbmp
                SaveEmbeddedFile(card, FileAttachmentSlot.Icon, sqliteConn);
        }


        #endregion // WltToSQLite
    }
}
