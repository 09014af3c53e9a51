/*
 * Example caller of the converter library. In a fresh temporary folder it creates an empty wallet
 * database with CreateSQLiteDatabase.Create and lists its tables, makes a small wallet file with
 * the wallet engine (one category holding one card), then asks the Converter for WltToSQLite and
 * SQLiteToWlt and prints what each conversion produced. While the converter is locked both
 * conversions return without writing anything, and the program says so.
 */
namespace WltSQLiteConverterExample
{
    using System;
    using System.Data.SQLite;
    using System.IO;

    using DBWalletDotNet;
    using WltSQLiteConverter;

    /// <summary>Runs the converter's jobs once and prints what they produced.</summary>
    internal static class Program
    {
        private const string Password = "example password";

        /// <summary>Entry point; the work folder is deleted again at the end.</summary>
        private static int Main()
        {
            var folder = Path.Combine(Path.GetTempPath(), "wlt-sqlite-example-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var emptyPath = Path.Combine(folder, "empty-wallet.sqlite");
                ShowEmptyDatabase(emptyPath);

                var wltPath = Path.Combine(folder, "example-wallet.wlt");
                CreateExampleWallet(wltPath);
                Console.WriteLine("Wallet file made with the engine: {0} ({1} bytes)", wltPath, new FileInfo(wltPath).Length);

                var sqlitePath = Path.Combine(folder, "converted-wallet.sqlite");
                Converter.WltToSQLite(wltPath, sqlitePath);
                Report("WltToSQLite", sqlitePath);

                // The way back starts from the converted database, or from the empty one when the
                // first conversion wrote nothing.
                var roundTripPath = Path.Combine(folder, "round-trip-wallet.wlt");
                Converter.SQLiteToWlt(File.Exists(sqlitePath) ? sqlitePath : emptyPath, roundTripPath);
                Report("SQLiteToWlt", roundTripPath);
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Error: " + ex);
                return 1;
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>Creates an empty wallet database and prints the tables it holds.</summary>
        private static void ShowEmptyDatabase(string path)
        {
            using (var connection = CreateSQLiteDatabase.Create(path))
            {
                var command = connection.CreateCommand();
                command.CommandText = "SELECT name FROM sqlite_master WHERE type = 'table' ORDER BY name";
                Console.WriteLine("CreateSQLiteDatabase.Create made {0} with the tables:", path);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        Console.WriteLine("  " + reader.GetString(0));
                }
            }
        }

        /// <summary>Makes a wallet file holding one category with one card.</summary>
        private static void CreateExampleWallet(string path)
        {
            Wallet.Create(path, Password, "the example's password");
            using (var wallet = new Wallet())
            {
                wallet.Open(path, false);
                if (!wallet.ProvidePassword(Password))
                    throw new InvalidOperationException("The wallet did not accept its password.");

                var category = new Category { Name = "Example category" };
                wallet.Categories.Add(category);
                var card = new Card { Name = "Example card", CategoryId = category.Id, Kind = CardKind.FreeForm };
                wallet.Cards.Add(card);
                wallet.Commit();
            }
        }

        /// <summary>Prints whether a conversion wrote its destination file.</summary>
        private static void Report(string conversion, string destination)
        {
            if (File.Exists(destination))
                Console.WriteLine("{0} wrote {1} ({2} bytes)", conversion, destination, new FileInfo(destination).Length);
            else
                Console.WriteLine("{0} produced no file: the converter is locked, so it returned without converting.", conversion);
        }
    }
}
