/*
 * Tests of the two conversions while the converter is locked, as it always is in this project:
 * WltToSQLite and SQLiteToWlt must return without creating their destination and without
 * changing their source. Every path handed to them is a full path in a fresh temporary folder.
 */
namespace WltSQLiteConverter.Tests
{
    using System;
    using System.IO;
    using DBWalletDotNet;
    using Xunit;

    /// <summary>Checks that a locked converter touches no file.</summary>
    public class LockedConverterTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "wlt-sqlite-locked-" + Guid.NewGuid().ToString("N"));

        public LockedConverterTests() => Directory.CreateDirectory(folder);

        public void Dispose() => Directory.Delete(folder, true);

        [Fact]
        public void WltToSQLite_WhileLocked_CreatesNoDatabaseAndLeavesTheWalletAsItWas()
        {
            var wltPath = Path.Combine(folder, "source-wallet.wlt");
            Wallet.Create(wltPath, "pass word", "hint");
            var before = File.ReadAllBytes(wltPath);
            var sqlitePath = Path.Combine(folder, "converted-wallet.sqlite");

            Converter.WltToSQLite(wltPath, sqlitePath);

            Assert.False(File.Exists(sqlitePath));
            Assert.Equal(before, File.ReadAllBytes(wltPath));
            Assert.Single(Directory.GetFiles(folder));
        }

        [Fact]
        public void SQLiteToWlt_WhileLocked_CreatesNoWalletAndLeavesTheDatabaseAsItWas()
        {
            var sqlitePath = Path.Combine(folder, "source-wallet.sqlite");
            CreateSQLiteDatabase.Create(sqlitePath).Dispose();
            var before = File.ReadAllBytes(sqlitePath);
            var wltPath = Path.Combine(folder, "converted-wallet.wlt");

            Converter.SQLiteToWlt(sqlitePath, wltPath);

            Assert.False(File.Exists(wltPath));
            Assert.Equal(before, File.ReadAllBytes(sqlitePath));
            Assert.Single(Directory.GetFiles(folder));
        }
    }
}
