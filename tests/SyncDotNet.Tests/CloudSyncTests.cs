/*
 * Cloud sync against the local-folder stand-ins of the services (stubs/Dropbox.Api for Dropbox,
 * stubs/CloudStore for Google Drive and OneDrive): sign-in with a one-time code, a wallet synced to
 * the account and back, an upload on a stale revision, an account whose token is not known, and
 * the cloud wallet's password, hint and password change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DBWalletDotNet;
using SyncDotNet;
using Xunit;

namespace SyncDotNet.Tests
{
    /// <summary>
    /// Each instance points both environment variables at folders under a new root and uses a
    /// random eight-character address, so accounts and files of different tests stay apart.
    /// </summary>
    public class CloudSyncTests : IDisposable
    {
        private readonly string root = TestWallets.NewFolder();
        private readonly string localPath;
        private readonly string email = Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";

        public CloudSyncTests()
        {
            Environment.SetEnvironmentVariable("DROPBOX_STANDIN_ROOT", Path.Combine(root, "dropbox"));
            Environment.SetEnvironmentVariable("CLOUDSTORE_STANDIN_ROOT", Path.Combine(root, "cloudstore"));
            localPath = Path.Combine(TestWallets.NewFolder(), "Personal.wlt");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("DROPBOX_STANDIN_ROOT", null);
            Environment.SetEnvironmentVariable("CLOUDSTORE_STANDIN_ROOT", null);
        }

        /// <summary>
        /// The account's folder of files in the stand-in, with a sign-in code given out for it.
        /// </summary>
        private string NewAccount(CloudServiceType type, string code)
        {
            // Dropbox accounts sit right under dropbox/<email>; the other two services sit under
            // cloudstore/<service name>/<email>.
            string account = type == CloudServiceType.Dropbox ? Path.Combine(root, "dropbox", email)
                : Path.Combine(root, "cloudstore", type == CloudServiceType.GoogleDrive ? "GoogleDrive" : "OneDrive", email);
            Directory.CreateDirectory(Path.Combine(account, "codes"));
            Directory.CreateDirectory(Path.Combine(account, "files"));
            // The code file is empty: its name is the code that sign-in accepts.
            File.WriteAllText(Path.Combine(account, "codes", code), "");
            return Path.Combine(account, "files");
        }

        private static CloudTarget SignIn(CloudServiceType type, string code)
        {
            CloudServiceCache cache = CloudService.getCloudServiceWithType(type).createCloudServiceCache();
            // Dropbox takes a Dropbox2AuthorizePrompt and the other two services a plain Func;
            // both ignore the URL and return the code, so no user is asked.
            object prompt = type == CloudServiceType.Dropbox ? (object) new Dropbox2AuthorizePrompt(url => code) : new Func<string, string>(url => code);
            CloudTarget target = null;
            // On success the signed-in target comes back through the ref argument.
            Assert.Equal(CloudCacheResult.Success, cache.verifyLoginWithController(prompt, ref target));
            return target;
        }

        [Theory]
        [InlineData(CloudServiceType.Dropbox)]
        [InlineData(CloudServiceType.GoogleDrive)]
        [InlineData(CloudServiceType.OneDrive)]
        public void WalletSyncsToTheAccountAndBack(CloudServiceType type)
        {
            string files = NewAccount(type, "code-1");
            CloudTarget target = SignIn(type, "code-1");
            Assert.Equal(type, target.getCloudService().type());
            TestWallets.Create(localPath, "Mail");
            // The account holds no wallet yet, so the first sync pushes the local one, and the
            // cloud copy gets the .cwlt extension.
            TestWallets.Sync(WalletTargetLinks.CreateWalletTargetLink(target, localPath, null));
            Assert.Equal(LastResult.Pushed, Main.LastResult);
            string cloudCopy = Path.Combine(files, "Personal.cwlt");
            Assert.Equal(new[] { "Mail" }, TestWallets.Cards(cloudCopy));

            // Each side gains a different card, so the next sync must merge both ways.
            TestWallets.Edit(cloudCopy, w => TestWallets.Add(w, "Bank"));
            TestWallets.Edit(localPath, w => TestWallets.Add(w, "Shop"));
            // The target comes back from the registry with its token.
            WalletTargetLink stored = TargetQuickList.GetWalletTargetLinksForWallet(localPath).Single();
            // The link read back from the registry holds a target of the same type as the one
            // signed in.
            Assert.IsType(target.GetType(), stored.Target);
            TestWallets.Sync(stored);
            Assert.Equal(LastResult.Success, Main.LastResult);
            Assert.Equal(new[] { "Bank", "Mail", "Shop" }, TestWallets.Cards(localPath));
            Assert.Equal(new[] { "Bank", "Mail", "Shop" }, TestWallets.Cards(cloudCopy));

            CloudServiceCache cache = target.getCloudService().createCloudServiceCache(target);
            var list = new List<string>();
            Assert.Equal(CloudCacheResult.Success, cache.getCloudWalletList(target, ref list));
            // The account lists exactly one wallet: the synced Personal.cwlt.
            Assert.Equal(new[] { "Personal.cwlt" }, list);

            // An upload on the revision downloaded before the cloud wallet changed is refused.
            string download = cache.generateTempDownloadPath(), revision = null, current = null;
            // The download reports the revision it got; the cloud wallet is then changed, so that
            // revision is no longer current.
            Assert.Equal(CloudCacheResult.Success, cache.downloadWalletWithName("Personal.cwlt", download, ref revision));
            TestWallets.Edit(cloudCopy, w => TestWallets.Add(w, "Phone"));
            Assert.Equal(CloudCacheResult.Success, cache.getWalletRevisionWithName("Personal.cwlt", ref current));
            Assert.NotEqual(revision, current);
            // A copy is passed by ref, so the call cannot alter revision itself.
            string stale = revision;
            // The stale revision is refused with UploadError_NewerCloudWallet, while the current
            // one lets the same file upload.
            Assert.Equal(CloudCacheResult.UploadError_NewerCloudWallet, cache.uploadWalletWithName("Personal.cwlt", download, ref stale));
            Assert.Equal(CloudCacheResult.Success, cache.uploadWalletWithName("Personal.cwlt", download, ref current));
            File.Delete(download);

            // The code was used up; a token the service does not know is not let in, and its sync fails.
            CloudTarget nobody = null;
            object again = type == CloudServiceType.Dropbox ? (object) new Dropbox2AuthorizePrompt(url => "code-1") : new Func<string, string>(url => "code-1");
            // The code was used at sign-in, so reusing it gives AccountUnauthorized.
            Assert.Equal(CloudCacheResult.AccountUnauthorized, target.getCloudService().createCloudServiceCache().verifyLoginWithController(again, ref nobody));
            CloudTarget unknown = type == CloudServiceType.Dropbox ? (CloudTarget) new DropboxTarget(target.Location, "unknown-token", "SLT", "Unknown")
                : type == CloudServiceType.GoogleDrive ? (CloudTarget) new GDriveTarget(target.Location, "unknown-token", "x@example.com")
                : new OneDriveTarget(target.Location, "unknown-token", "x@example.com");
            // Set to true first, so reading false shows the call reported the token as not
            // authorized.
            bool authorized = true;
            unknown.getCloudService().createCloudServiceCache(unknown).isCloudAccountAuthorized(unknown, ref authorized);
            Assert.False(authorized);
            TestWallets.Sync(new WalletTargetLink(unknown, Direction.Bidirectional, localPath));
            Assert.Equal(LastResult.Error, Main.LastResult);
            // Syncing through the unknown token ends in Error, and the log asks the user to sign
            // in again.
            Assert.Contains("sign in to the account again", TestWallets.Log());
        }

        [Fact]
        public void CloudWalletChecksAndChangesItsPassword()
        {
            string files = NewAccount(CloudServiceType.GoogleDrive, "code-2");
            CloudTarget target = SignIn(CloudServiceType.GoogleDrive, "code-2");
            // The wallet is written straight into the account's files folder, which is where the
            // cloud copy lives.
            TestWallets.Create(Path.Combine(files, "Family.cwlt"), "Mail");

            CloudWalletInterface cloudWallet = target.createCloudWalletWithName("Family.cwlt");
            Assert.True(cloudWallet.DoesCloudWalletHavePassword());
            Assert.Equal("hint", cloudWallet.GetHint());
            Assert.False(cloudWallet.IsPasswordValid("wrong"));
            Assert.True(cloudWallet.IsPasswordValid(TestWallets.Password));
            // With a wrong current password the change returns false.
            Assert.False(cloudWallet.ChangeCloudWalletPassword(false, "new-pw", "new hint", "wrong"));
            Assert.True(cloudWallet.ChangeCloudWalletPassword(false, "new-pw", "new hint", TestWallets.Password));

            CloudWalletInterface reloaded = target.createCloudWalletWithName("Family.cwlt");
            Assert.Equal("new hint", reloaded.GetHint());
            Assert.True(reloaded.IsPasswordValid("new-pw"));
            string extracted = Path.Combine(TestWallets.NewFolder(), "Family.wlt");
            // After the change the old password no longer extracts the wallet.
            Assert.False(reloaded.ExtractWalletToFile(extracted, TestWallets.Password));
            Assert.True(reloaded.ExtractWalletToFile(extracted, "new-pw"));
            Assert.Equal(new[] { "Mail" }, TestWallets.Cards(extracted, "new-pw"));

            // A change made after the cloud wallet changed elsewhere is not uploaded over it.
            TestWallets.Edit(Path.Combine(files, "Family.cwlt"), w => TestWallets.Add(w, "Bank"), "new-pw");
            // The cloud wallet was changed after reloaded was loaded, so this change throws
            // CloudWalletUploadException and the cloud file keeps the "Bank" card.
            Assert.Throws<CloudWalletUploadException>(() => reloaded.ChangeCloudWalletPassword(true, null, null, "new-pw"));
            Assert.Equal(new[] { "Bank", "Mail" }, TestWallets.Cards(Path.Combine(files, "Family.cwlt"), "new-pw"));
            ((IDisposable) reloaded).Dispose();

            // A missing cloud wallet cannot be opened.
            Assert.Throws<CloudWalletOpenException>(() => target.createCloudWalletWithName("None.cwlt").GetHint());
        }
    }
}
