// Hot update at boot: the game's root is a copy of the repo's Resources and StreamingAssets whose settings say
// ResourceLoadType 3 (bundles, persistent before streaming) and whose Resources/UI is gone, so windows come from bundles.
extern alias GameServer;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

[Collection("game")]
public class HotUpdateTests
{
    readonly GameServer::GameServerHost server;
    public HotUpdateTests(ServerFixture fixture) { server = fixture.server; }

    [Fact]
    public void DownloadsTheOneChangedFileAndStartsTheGameFromBundles()
    {
        // At tiny version 1 the update runs: the edited language table shows "Gratis", and its
        // bundle is the only one written under the data folder.
        var session = Boot(1, out string screen);
        Assert.Contains("[ShowPlayModelWindow]", screen);
        Assert.Contains("Button_playAD/time text \"Gratis\"", screen);
        Assert.Contains("UIRoot/ControlModelChooseWindow/root/Button_NormalMode button", screen);
        Assert.Equal(new[] { Path.Combine(session.data, "Configs", "LangLocalConfig.assetbundle") },
            Directory.GetFiles(session.data, "*.assetbundle", SearchOption.AllDirectories));
    }

    [Fact]
    public void StartsFromTheShippedBundlesWhenThereIsNothingToUpdate()
    {
        // At tiny version 0 nothing is fetched, and the shipped table's "Free" shows.
        var session = Boot(0, out string screen);
        Assert.Contains("Button_playAD/time text \"Free\"", screen);
        Assert.Empty(Directory.GetFiles(session.data, "*.assetbundle", SearchOption.AllDirectories));
    }

    [Fact]
    public void UpdatesWhenTheShippedVersionFileIsMissing()
    {
        // With the shipped versionInfo.txt gone, both boots update. The second boot reuses the
        // first session's data folder, with the file still missing.
        Action<string> change = temp => File.Delete(Path.Combine(temp, "root", "StreamingAssets", "versionInfo.txt"));
        var session = Boot(1, out string screen, change: change);
        Assert.Contains("Button_playAD/time text \"Gratis\"", screen);
        Boot(1, out screen, change: change, session: session);
        Assert.Contains("Button_playAD/time text \"Gratis\"", screen);
    }

    [Fact]
    public void AFileThatFailedToDownloadIsDownloadedOnTheNextBoot()
    {
        // The served bundle is deleted, so the first boot's download fails and "Free" shows. The
        // second boot builds a new temp tree that serves the bundle again, so it is fetched then.
        var session = Boot(1, out string screen, change: temp => File.Delete(Path.Combine(temp, "files", "Android", "1.0.0", "Configs", "LangLocalConfig.assetbundle")));
        Assert.Contains("Button_playAD/time text \"Free\"", screen);
        Boot(1, out screen, session: session);
        Assert.Contains("Button_playAD/time text \"Gratis\"", screen);
    }

    [Fact]
    public void ANewerMajorVersionOnTheServerStartsTheGameOnTheLiveServer()
    {
        // The shipped version is written as large 1, tiny 1 against a served large 2. No bundle is
        // fetched, and the prefs record UserTestServer as 0.
        var session = Boot(0, out string screen, 2, temp => File.WriteAllText(Path.Combine(temp, "root", "StreamingAssets", "versionInfo.txt"),
            "[\"{\\\"Version_large\\\":1,\\\"Version_tiny\\\":1}\"]"));
        Assert.Contains("Button_playAD/time text \"Free\"", screen);
        Assert.Contains("\"UserTestServer\":0", File.ReadAllText(Path.Combine(session.data, "PlayerPrefs.json")));
    }

    /// <summary>Boots once against a file service at version large.tiny whose MD5 list changes the language table;
    /// change edits the game's root and the served files (under the folder it is given) before the boot.</summary>
    GameSession Boot(int tiny, out string screen, int large = 1, Action<string> change = null, GameSession session = null)
    {
        // Climbs from the build output to the folder that holds Game.sln, which is taken as the
        // repo root.
        string repo = AppContext.BaseDirectory, temp = Path.Combine(Path.GetTempPath(), "hot-update-" + Guid.NewGuid().ToString("N"));
        while (!File.Exists(Path.Combine(repo, "Game.sln"))) repo = Path.GetDirectoryName(repo);
        // Copies Resources and StreamingAssets into temp/root, keeping their relative paths. The
        // game boots from this copy.
        foreach (string dir in new[] { "Resources", "StreamingAssets" })
            foreach (string file in Directory.GetFiles(Path.Combine(repo, dir), "*", SearchOption.AllDirectories))
            {
                string to = Path.Combine(temp, "root", Path.GetRelativePath(repo, file));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(file, to);
            }
        Directory.Delete(Path.Combine(temp, "root", "Resources", "UI"), true);
        string settings = Path.Combine(temp, "root", "Resources", "GlobalSettingConfig.json");
        // The setting is stored as escaped JSON inside the JSON file, which is why the search text
        // has backslashes. If the text isn't found, Replace changes nothing and the load type
        // stays 0.
        File.WriteAllText(settings, File.ReadAllText(settings).Replace("ResourceLoadType\\\",\\\"value\\\":\\\"0", "ResourceLoadType\\\",\\\"value\\\":\\\"3"));

        // The served tree lives under temp/files, which becomes the server's file root for the
        // boot.
        string streaming = Path.Combine(repo, "StreamingAssets"), files = Path.Combine(temp, "files", "Android", "1.0.0");
        Directory.CreateDirectory(Path.Combine(files, "Configs"));
        // The served language bundle is the shipped one read as text, with "Free" changed to
        // "Gratis", so its bytes and MD5 differ from the shipped entry.
        byte[] lang = Encoding.UTF8.GetBytes(File.ReadAllText(Path.Combine(streaming, "Configs", "LangLocalConfig.assetbundle")).Replace("\"Free\\", "\"Gratis\\"));
        File.WriteAllBytes(Path.Combine(files, "Configs", "LangLocalConfig.assetbundle"), lang);
        // Only the LangLocalConfig entry's hash is replaced, with the lowercase hex MD5 of the new
        // bytes. Group 1 keeps the name and the separators up to the hash, so every other entry
        // still matches its shipped file.
        File.WriteAllText(Path.Combine(files, "MD5Data.txt"), Regex.Replace(File.ReadAllText(Path.Combine(streaming, "MD5Data.txt")),
            @"(LangLocalConfig\.assetbundle\W+fileMD5\W+)\w+", "${1}" + Convert.ToHexStringLower(MD5.HashData(lang))));
        // Builds a JSON array that holds one JSON string. For example, large 1 and tiny 0 give
        // ["{\"Version_large\":1,\"Version_tiny\":0}"].
        File.WriteAllText(Path.Combine(files, "versionInfo.txt"), "[\"{\\\"Version_large\\\":" + large + ",\\\"Version_tiny\\\":" + tiny + "}\"]");
        // change runs after both the root copy and the served files exist, so it can delete or
        // overwrite either one.
        change?.Invoke(temp);

        // The shared server's file root is switched for this boot only and restored in finally, so
        // a failed Play doesn't leave later tests in the collection reading this temp folder.
        string shipped = server.fileRoot;
        server.fileRoot = Path.Combine(temp, "files");
        // Passing an earlier session reuses its data folder, so a second boot sees what the first
        // one downloaded.
        session = session ?? new GameSession();
        session.root = Path.Combine(temp, "root");
        try { screen = session.Play("wait 8", "screen"); }
        finally { server.fileRoot = shipped; }
        return session;
    }
}
