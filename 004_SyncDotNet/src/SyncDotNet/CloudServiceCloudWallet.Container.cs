/*
 * Construction of a cloud wallet over a cloud cache and the members that work on its container.
 * The container <name>.cwlt is a wallet file written by the wallet engine: its hint and whether it
 * has a password are read before unlocking, and its password is the wallet's. It is downloaded
 * once to a temporary file (with the revision it had), worked on there, and uploaded on that
 * revision, so that a cloud wallet changed elsewhere meanwhile is not overwritten. The container
 * keeps no list of devices: the device id of this computer is kept per cloud service by the cache.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using DBWalletDotNet;

namespace SyncDotNet
{
    public unsafe partial class CloudServiceCloudWallet
    {
        public CloudServiceCloudWallet(CloudServiceCache cloudServiceCache, String cloudWalletName)
        {
            this.dataProvider = cloudServiceCache;
            this.cloudWalletName = cloudWalletName;
        }

        public override String GetHint()
        {
            this.RequireContainer();
            using (Wallet wallet = this.OpenContainer(true))
            {
                return wallet.IsNoPassword ? null : wallet.Hint;
            }
        }

        public override Boolean IsPasswordValid(String passwordToValidate)
        {
            this.RequireContainer();
            using (Wallet wallet = this.OpenContainer(true))
            {
                return Unlock(wallet, passwordToValidate);
            }
        }

        /// <summary>
        /// Sets the cloud wallet's new password and hint (or removes its password) once the current
        /// password unlocks it, and uploads it. Throws CloudWalletUploadException when the upload fails.
        /// </summary>
        public override Boolean ChangeCloudWalletPassword(Boolean setNoPassword, String newPassword, String newHint, String currentLocalPassword)
        {
            this.RequireContainer();
            using (Wallet wallet = this.OpenContainer(false))
            {
                if (!Unlock(wallet, currentLocalPassword))
                    return false;
                wallet.ChangePassword(setNoPassword ? null : newPassword, newHint);
                wallet.Commit();
                wallet.Close();
            }
            this.cloudWalletData->hasPassword = setNoPassword || String.IsNullOrEmpty(newPassword) ? 0 : 1;
            if (!this.uploadFromMD5())
                throw InternalIssue.Exceptions.createUploadIssue(159u);
            return true;
        }

        /// <summary>
        /// Writes the cloud wallet to a local wallet file once the password unlocks it; false on a wrong password.
        /// </summary>
        public override Boolean ExtractWalletToFile(String extractedWalletFileSpec, String cloudWalletPassword)
        {
            this.RequireContainer();
            using (Wallet wallet = this.OpenContainer(true))
            {
                if (!Unlock(wallet, cloudWalletPassword))
                    return false;
            }
            try
            {
                String tempPath = extractedWalletFileSpec + ".synctmp";
                File.Copy(this.getDownloadedCloudWalletPath(), tempPath, true);
                if (File.Exists(extractedWalletFileSpec))
                    File.Delete(extractedWalletFileSpec);
                File.Move(tempPath, extractedWalletFileSpec);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                throw InternalIssue.Exceptions.createAccessIssue(158u);
            }
            return true;
        }

        /// <summary>
        /// Makes sure this computer has its device id with the cloud service, and holds it with the
        /// cloud wallet; with upload, the cloud wallet is uploaded again.
        /// </summary>
        public override Boolean SetDeviceName(String deviceName, Boolean upload)
        {
            this.RequireContainer();
            UInt64 deviceId = this.dataProvider.GetDeviceId();
            if (deviceId == 0)
            {
                Byte[] random = new Byte[8];
                using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
                {
                    while (deviceId == 0)
                    {
                        generator.GetBytes(random);
                        deviceId = BitConverter.ToUInt64(random, 0);
                    }
                }
                this.dataProvider.SetDeviceId(deviceId);
            }
            this.cloudWalletData->deviceId = deviceId;
            return !upload || this.uploadFromMD5();
        }

        private void RequireContainer()
        {
            if (!this.downloadToTempPathAndLock())
                throw InternalIssue.Exceptions.createAccessIssue(156u);
        }

        /// <summary>
        /// Downloads the container and reads it into cloudWalletData; false when either fails.
        /// </summary>
        private Boolean downloadToTempPathAndLock()
        {
            if (this.cloudWalletData != null)
                return true;
            if (!this.downloadToTempPath())
                return false;
            Int32 hasPassword;
            try
            {
                using (Wallet wallet = this.OpenContainer(true))
                {
                    hasPassword = wallet.IsNoPassword ? 0 : 1;
                }
            }
            catch (Exception ex) when (ex is DBWalletException || ex is WalletCorruptException || ex is IOException)
            {
                this.DeleteLocalCopy();
                return false;
            }
            this.cloudWalletData = (Module1.CloudWallet*) Marshal.AllocHGlobal(sizeof(Module1.CloudWallet));
            this.cloudWalletData->hasPassword = hasPassword;
            this.cloudWalletData->locked = 1;
            this.cloudWalletData->deviceId = this.dataProvider.GetDeviceId();
            return true;
        }

        private Wallet OpenContainer(Boolean readOnly)
        {
            Wallet wallet = new Wallet();
            try
            {
                wallet.Open(this.getDownloadedCloudWalletPath(), readOnly);
            }
            catch (Exception)
            {
                wallet.Dispose();
                throw;
            }
            return wallet;
        }

        /// <summary>
        /// Unlocks the opened container; a wallet with no password needs none. A lockout counts as a wrong password.
        /// </summary>
        private static Boolean Unlock(Wallet wallet, String password)
        {
            try
            {
                return wallet.ProvidePassword(wallet.IsNoPassword ? String.Empty : password ?? String.Empty);
            }
            catch (WalletLockedException)
            {
                return false;
            }
        }

        private void releaseResources()
        {
            if (this.cloudWalletData != null)
            {
                Marshal.FreeHGlobal((IntPtr) this.cloudWalletData);
                this.cloudWalletData = null;
            }
            this.DeleteLocalCopy();
        }
    }
}
