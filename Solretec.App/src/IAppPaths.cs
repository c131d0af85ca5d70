namespace Solretec.App;

/// <summary>Where the app keeps its files.</summary>
public interface IAppPaths
{
    /// <summary>One JSON file per player.</summary>
    string PlayersDirectory { get; }

    /// <summary>The local characters never to offer for import into an online account.</summary>
    string MigrationPreferencesFilePath { get; }
}
