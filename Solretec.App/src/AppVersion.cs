namespace Solretec.App;

/// <summary>The app's version, from the assembly (the csproj's Version).</summary>
public static class AppVersion
{
    public static string Current { get; } = typeof(AppVersion).Assembly.GetName().Version!.ToString(3);
}
