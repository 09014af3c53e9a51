/*
 * Start-up hook of the engine. The program calls it first thing; the managed engine has no C
 * runtime to set handlers for, so it checks that the cipher works before anything is opened.
 */
using DBWalletDotNet.Internal;

namespace DBWalletDotNet
{
    /// <summary>Engine start-up.</summary>
    public static class Main
    {
        /// <summary>Checks once that encryption round-trips; throws DBWalletException when it does not.</summary>
        public static void InitializeCRuntimeErrorHandlers()
        {
            using (var key = DataKey.NewRandom())
            {
                var plain = new byte[] { 1, 2, 3 };
                var back = WalletCrypto.TryDecrypt(key, WalletCrypto.Encrypt(key, plain));
                if (back == null || back.Length != 3 || back[2] != 3)
                    throw new DBWalletException("The encryption self-test failed.");
            }
        }
    }
}
