/*
 * Construction of a cloud wallet over a cloud cache and the members that need its .cwlt container
 * read into memory. Reading and writing that container is not part of this build yet, so the
 * container is never locked in memory, and each member below reports that the cloud wallet could
 * not be opened.
 */
using System;
using System.Runtime.InteropServices;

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
            return null;
        }

        public override Boolean IsPasswordValid(String passwordToValidate)
        {
            this.RequireContainer();
            return false;
        }

        public override Boolean ChangeCloudWalletPassword(Boolean setNoPassword, String newPassword, String newHint, String currentLocalPassword)
        {
            this.RequireContainer();
            return false;
        }

        public override Boolean ExtractWalletToFile(String extractedWalletFileSpec, String cloudWalletPassword)
        {
            this.RequireContainer();
            return false;
        }

        public override Boolean SetDeviceName(String deviceName, Boolean upload)
        {
            this.RequireContainer();
            return false;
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
            // Until the container can be read, no cloud wallet is ever held in memory.
            return this.cloudWalletData != null;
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
