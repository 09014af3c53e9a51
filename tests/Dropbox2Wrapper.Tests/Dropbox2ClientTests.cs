/*
 * Tests of the Dropbox wrapper (Dropbox2Client) over the local-folder Dropbox stand-in (stubs/Dropbox.Api):
 * sign-in with an authorization code, the account, the root listing, uploads and their revisions,
 * and the errors the wrapper maps (stale revision, missing file, unknown token).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Dropbox2Wrapper;
using Xunit;

/// <summary>
/// xUnit makes a new instance for each test, so every test gets its own folder through
/// DROPBOX_STANDIN_ROOT, cleared and deleted again in Dispose.
/// </summary>
public class Dropbox2ClientTests : IDisposable
{
    private const string AppKey = "test-app-key";
    private const string Email = "jane@example.org";
    private const string Redirect = "testapp://localhost/authorize";
    private readonly string _root = Path.Combine(Path.GetTempPath(), "dropbox-standin-" + Guid.NewGuid().ToString("N"));

    public Dropbox2ClientTests()
    {
        Environment.SetEnvironmentVariable("DROPBOX_STANDIN_ROOT", _root);
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("DROPBOX_STANDIN_ROOT", null);
        if (Directory.Exists(_root))
            Directory.Delete(_root, true);
    }

    /// <summary>Gives the account a code or token (kind "codes" or "tokens") for this app in the stand-in's folder.</summary>
    private void Give(string kind, string name)
    {
        // A file named after the code or token, in the account's folder, holds the app key it was
        // given to; a later test shows a token is refused for another app key.
        Directory.CreateDirectory(Path.Combine(_root, Email, kind));
        File.WriteAllText(Path.Combine(_root, Email, kind, name), AppKey);
    }

    private Dropbox2Client SignedIn()
    {
        Give("tokens", "token1");
        // Gives token1 and passes it to the constructor, so these clients skip the sign-in steps.
        return new Dropbox2Client(AppKey, "", "token1", "SLT");
    }

    private static MemoryStream Body(string text) => new MemoryStream(Encoding.UTF8.GetBytes(text));

    private static string Text(byte[] content) => Encoding.UTF8.GetString(content);

    [Fact]
    public void SignsInWithAnAuthorizationCodeOnce()
    {
        Give("codes", "code1");
        var client = new Dropbox2Client(AppKey, "", null, null);
        // GetTokenAndBuildUrl runs before each code exchange; the second exchange further down
        // shows a code can be used once only.
        client.GetTokenAndBuildUrl();

        Assert.Equal(DropboxLoginResult.Success, client.GetAccessTokenFromAuthCode("code1"));
        Assert.Equal("SLT", client.GetAccessToken().Secret);
        Assert.NotEqual(0, client.AccountInfo().uid);

        client.GetTokenAndBuildUrl();
        // Reusing code1 throws DropboxUnauthorizedException.
        Assert.Throws<DropboxUnauthorizedException>(() => client.GetAccessTokenFromAuthCode("code1"));
    }

    [Fact]
    public void ASignInAfterARefusedTokenIsUsedAtOnce()
    {
        Give("codes", "code3");
        var client = new Dropbox2Client(AppKey, "", "revoked-token", "SLT");
        // The refused token throws; after a fresh sign-in the same client lists the root without
        // being rebuilt.
        Assert.Throws<DropboxUnauthorizedException>(() => client.GetFilesInRootFolder());

        client.GetTokenAndBuildUrl();
        Assert.Equal(DropboxLoginResult.Success, client.GetAccessTokenFromAuthCode("code3"));

        Assert.Empty(client.GetFilesInRootFolder());
    }

    [Fact]
    public void SignsInThroughTheRedirectOnlyWithTheRequestState()
    {
        Give("codes", "code2");
        var client = new Dropbox2Client(AppKey, "", null, null);

        client.GetTokenAndBuildUrl(Redirect);
        // A state the client did not issue is refused; Assert.Throws checks the exact type, so
        // this is DropboxException itself.
        Assert.Throws<DropboxException>(() => client.GetAccessTokenFromRedirectUri(new Uri(Redirect + "?code=code2&state=forged"), Redirect));

        // The state is taken from the returned URL as the hex run after "state="; the one from
        // this latest call is accepted.
        string state = Regex.Match(client.GetTokenAndBuildUrl(Redirect), "state=([0-9a-f]+)").Groups[1].Value;
        Assert.Equal(DropboxLoginResult.Success, client.GetAccessTokenFromRedirectUri(new Uri(Redirect + "?code=code2&state=" + state), Redirect));
        Assert.Equal(Email, client.AccountInfo().email);
    }

    [Fact]
    public void ReadsTheAccount()
    {
        AccountInfo account = SignedIn().AccountInfo();

        Assert.Equal(Email, account.email);
        Assert.Equal("jane", account.display_name);
        Assert.StartsWith("dbid:", account.accountId);
    }

    [Fact]
    public void ListsOnlyTheFilesOfTheRootFolder()
    {
        Dropbox2Client client = SignedIn();
        Assert.Empty(client.GetFilesInRootFolder());

        client.UploadFile("/", "a.cwlt", Body("A"));
        // The file under /sub is not listed, only the one in the root.
        client.UploadFile("/sub", "b.cwlt", Body("B"));

        MetaData file = Assert.Single(client.GetFilesInRootFolder());
        Assert.Equal("/a.cwlt", file.Path);
        Assert.Equal(".cwlt", file.Extension);
        // One byte, since "A" is one byte in UTF-8.
        Assert.Equal(1ul, file.Bytes);
        Assert.False(file.Is_Dir);
    }

    [Fact]
    public void UploadsANewFileAndDownloadsIt()
    {
        Dropbox2Client client = SignedIn();

        MetaData uploaded = client.UploadFile("/", "Wallet.cwlt", Body("wallet"));

        Assert.Equal("/Wallet.cwlt", uploaded.DisplayPath);
        // The download with a lower-case path finds the file uploaded as Wallet.cwlt, while
        // DisplayPath keeps the upload's casing.
        Assert.Equal("wallet", Text(client.GetFile("/wallet.cwlt")));
        Assert.Equal(uploaded.Rev, client.GetMetaData("/Wallet.cwlt").Rev);
    }

    [Fact]
    public void UpdatesAFileFromItsCurrentRevision()
    {
        Dropbox2Client client = SignedIn();
        string rev = client.UploadFile("/", "w.cwlt", Body("v1")).Rev;

        // Giving the current revision as parentRevision lets the upload replace the file and
        // yields a new revision.
        MetaData updated = client.UploadFile("/", "w.cwlt", Body("v2"), parentRevision: rev);

        Assert.NotEqual(rev, updated.Rev);
        Assert.Equal("v2", Text(client.GetFile("/w.cwlt")));
    }

    [Fact]
    public void RefusesAnUploadOverANewerCloudFile()
    {
        Dropbox2Client client = SignedIn();
        string stale = client.UploadFile("/", "w.cwlt", Body("v1")).Rev;
        client.UploadFile("/", "w.cwlt", Body("v2"), parentRevision: stale);

        // Three uploads are refused: one on the stale revision, one with no revision over the
        // existing file (in other casing), and one with a revision for a file that does not exist;
        // the content stays "v2".
        Assert.Throws<DropboxCloudFileNewerException>(() => client.UploadFile("/", "w.cwlt", Body("v3"), parentRevision: stale));
        Assert.Throws<DropboxCloudFileNewerException>(() => client.UploadFile("/", "W.cwlt", Body("v3")));
        Assert.Throws<DropboxCloudFileNewerException>(() => client.UploadFile("/", "gone.cwlt", Body("v3"), parentRevision: stale));
        Assert.Equal("v2", Text(client.GetFile("/w.cwlt")));
    }

    [Fact]
    public void ReportsAMissingFileAsNotFound()
    {
        Dropbox2Client client = SignedIn();

        Assert.Throws<DropboxFileNotFoundException>(() => client.GetMetaData("/none.cwlt"));
        // A missing file is reported the same way in the root and in a folder that does not exist.
        Assert.Throws<DropboxFileNotFoundException>(() => client.GetMetaData("/sub/none.cwlt"));
    }

    [Fact]
    public void RefusesAnUnknownTokenOrAnotherAppsToken()
    {
        SignedIn();
        var stranger = new Dropbox2Client(AppKey, "", "no-such-token", "SLT");

        Assert.Throws<DropboxUnauthorizedException>(() => stranger.AccountInfo());
        Assert.Throws<DropboxUnauthorizedException>(() => stranger.GetFilesInRootFolder());
        Assert.Throws<DropboxUnauthorizedException>(() => stranger.GetMetaData("/w.cwlt"));
        Assert.Throws<DropboxUnauthorizedException>(() => stranger.GetFile("/w.cwlt"));
        Assert.Throws<DropboxUnauthorizedException>(() => stranger.UploadFile("/", "w.cwlt", Body("x")));
        // token1 is valid but was given for AppKey, so another app key is refused.
        Assert.Throws<DropboxUnauthorizedException>(() => new Dropbox2Client("other-app", "", "token1", "SLT").AccountInfo());
        // A client with no token throws DropboxException itself, not the unauthorized type.
        Assert.Throws<DropboxException>(() => new Dropbox2Client(AppKey, "", null, null).AccountInfo());
    }
}
