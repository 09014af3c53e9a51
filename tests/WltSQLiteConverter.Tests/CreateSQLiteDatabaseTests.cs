/*
 * Tests of CreateSQLiteDatabase.Create, the converter's one job that runs without the unlock
 * check: the schema it builds, the rules of that schema that the conversions rely on, and its
 * failure on a file that already holds the tables.
 */
namespace WltSQLiteConverter.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using System.IO;
    using Xunit;

    /// <summary>Checks the empty wallet database that CreateSQLiteDatabase.Create makes.</summary>
    public class CreateSQLiteDatabaseTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "wlt-sqlite-tests-" + Guid.NewGuid().ToString("N"));

        public CreateSQLiteDatabaseTests() => Directory.CreateDirectory(folder);

        public void Dispose() => Directory.Delete(folder, true);

        private static List<string> Query(SQLiteConnection connection, string sql)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            var result = new List<string>();
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                    result.Add(Convert.ToString(reader.GetValue(0)));
            }
            return result;
        }

        private static void Execute(SQLiteConnection connection, string sql)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            command.ExecuteNonQuery();
        }

        [Fact]
        public void Create_MakesTheFiveTablesInANewFileAndReturnsTheConnectionOpen()
        {
            // A space and a semicolon in the path must survive the connection string.
            var path = Path.Combine(folder, "new wallet;1.sqlite");

            using (var connection = CreateSQLiteDatabase.Create(path))
            {
                Assert.Equal(System.Data.ConnectionState.Open, connection.State);
                Assert.Equal(new[] { "attached_file", "card", "category", "embedded_file", "wallet" },
                    Query(connection, "SELECT name FROM sqlite_master WHERE type = 'table' ORDER BY name"));
            }
            Assert.True(File.Exists(path));
        }

        [Fact]
        public void Schema_KeepsTheDefaultsAndKeysTheConversionsRelyOn()
        {
            using (var connection = CreateSQLiteDatabase.Create(Path.Combine(folder, "rules.sqlite")))
            {
                // A category without a default card type gets -1, and an embedded file its id.
                Execute(connection, "INSERT INTO category (category_id, name) VALUES (5, 'c')");
                Assert.Equal(new[] { "0,-1" }, Query(connection, "SELECT parent_category_id || ',' || default_card_type FROM category"));
                Execute(connection, "INSERT INTO embedded_file (size, hash, data) VALUES (1, x'00', x'01')");
                Assert.Equal(new[] { "1" }, Query(connection, "SELECT embedded_file_id FROM embedded_file"));

                // One attached file per slot of a card; the card's blobs may not be left out.
                Execute(connection, "INSERT INTO attached_file (card_id, slot, name) VALUES (7, 0, 'a.pws')");
                Assert.Throws<SQLiteException>(() => Execute(connection, "INSERT INTO attached_file (card_id, slot, name) VALUES (7, 0, 'b.pws')"));
                Assert.Throws<SQLiteException>(() => Execute(connection, "INSERT INTO card (card_id, category_id, type) VALUES (1, 5, 0)"));
            }
        }

        [Fact]
        public void Create_OnAFileThatAlreadyHoldsTheTables_ThrowsAndLeavesTheTablesAsTheyWere()
        {
            var path = Path.Combine(folder, "twice.sqlite");
            CreateSQLiteDatabase.Create(path).Dispose();

            Assert.Throws<SQLiteException>(() => CreateSQLiteDatabase.Create(path));

            // The failed call changed nothing in the file.
            using (var connection = new SQLiteConnection("Data Source=\"" + path + "\";"))
            {
                connection.Open();
                Assert.Equal(new[] { "5" }, Query(connection, "SELECT count(*) FROM sqlite_master WHERE type = 'table'"));
            }
        }
    }
}
