/*
 * Constructors and transport members of the Google Drive and OneDrive caches. Their transports
 * (the services' network code) are not part of this build yet, so every request reports
 * Not_Implemented; downloads go to a temporary .cwlt file like the Dropbox cache's.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SyncDotNet
{
    public partial class GDriveCacheWrapper
    {
        public GDriveCacheWrapper(GDriveTarget target)
            : base(target)
        {
            this.target = target;
        }

        public override CloudCacheResult verifyLoginWithController(Object controllerContext, ref CloudTarget cloudTarget) { return CloudCacheResult.Not_Implemented; }
        public override CloudCacheResult isCloudAccountAuthorized(CloudTarget cloudTarget, ref Boolean isAuthorized) { return CloudCacheResult.Not_Implemented; }
        public override CloudCacheResult getCloudWalletList(CloudTarget cloudTarget, ref List<String> walletList) { return CloudCacheResult.Not_Implemented; }
        public override CloudCacheResult downloadWalletWithName(String walletName, String destinationPath, ref String revision) { return CloudCacheResult.Not_Implemented; }
        public override CloudCacheResult uploadWalletWithName(String walletName, String sourcePath, ref String revision) { return CloudCacheResult.Not_Implemented; }
        public override CloudCacheResult doesWalletExistWithName(String walletName, ref Boolean doesExist) { return CloudCacheResult.Not_Implemented; }
        public override CloudCacheResult getWalletRevisionWithName(String walletName, ref String revision) { return CloudCacheResult.Not_Implemented; }

        public override String generateTempDownloadPath()
        {
            return CloudCachePaths.NewTempCloudWalletPath();
        }

        /// <summary>
        /// Frees the cache's request state.
        /// </summary>
        private unsafe void BBNPI7P0Vm5e3tTWYn1Jm6X()
        {
            this.nativeCache = null;
        }
    }

    public partial class OneDriveCacheWrapper
    {
        public OneDriveCacheWrapper(OneDriveTarget target)
            : base(target)
        {
            this.target = target;
        }

        public override CloudCacheResult verifyLoginWithController(Object controllerContext, ref CloudTarget cloudTarget) { return CloudCacheResult.Not_Implemented; }
        public override CloudCacheResult isCloudAccountAuthorized(CloudTarget cloudTarget, ref Boolean isAuthorized) { return CloudCacheResult.Not_Implemented; }
        public override CloudCacheResult getCloudWalletList(CloudTarget cloudTarget, ref List<String> walletList) { return CloudCacheResult.Not_Implemented; }
        public override CloudCacheResult downloadWalletWithName(String walletName, String destinationPath, ref String revision) { return CloudCacheResult.Not_Implemented; }
        public override CloudCacheResult uploadWalletWithName(String walletName, String sourcePath, ref String revision) { return CloudCacheResult.Not_Implemented; }
        public override CloudCacheResult doesWalletExistWithName(String walletName, ref Boolean doesExist) { return CloudCacheResult.Not_Implemented; }
        public override CloudCacheResult getWalletRevisionWithName(String walletName, ref String revision) { return CloudCacheResult.Not_Implemented; }

        public override String generateTempDownloadPath()
        {
            return CloudCachePaths.NewTempCloudWalletPath();
        }

        /// <summary>
        /// Frees the cache's request state.
        /// </summary>
        private unsafe void BBNPI7P0Vm5e3tTWYn1Jm6X()
        {
            this.nativeCache = null;
        }
    }

    internal static class CloudCachePaths
    {
        /// <summary>
        /// A new temporary path ending in .cwlt, with no file there.
        /// </summary>
        internal static String NewTempCloudWalletPath()
        {
            String tempPath = Path.GetTempFileName();
            File.Delete(tempPath);
            return Path.ChangeExtension(tempPath, "cwlt");
        }
    }
}
