using Solretec.App;

namespace Solretec.App.Tests;

/// <summary>Saves go to a fresh temporary folder.</summary>
internal sealed class TempPaths : IAppPaths
{
    public string PlayersDirectory { get; } = Path.Combine(Path.GetTempPath(), "solretec-tests", Guid.NewGuid().ToString());
    public string MigrationPreferencesFilePath => PlayersDirectory + "-migration-preferences.json";
}
