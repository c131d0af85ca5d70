// Stand-in for the release feed, a server this machine can't reach: the latest version (first line) and its
// download address (second line) come from the local file named by the SOLRETEC_UPDATE_FEED environment variable.
namespace Solretec.App;

public static class UpdateFeed
{
    public const string Setting = "SOLRETEC_UPDATE_FEED";

    /// <summary>Null when the setting is unset or its file is missing.</summary>
    public static (string Version, string DownloadUrl)? ReadLatest()
    {
        var path = Environment.GetEnvironmentVariable(Setting);
        if (string.IsNullOrEmpty(path) || !File.Exists(path)) return null;
        var lines = File.ReadAllLines(path);
        return (lines[0].Trim(), lines[1].Trim());
    }
}
