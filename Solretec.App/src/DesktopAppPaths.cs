/*
 * Maps each per-user storage location to a fixed name under one Solretec folder in the roaming
 * application-data directory.
 */
using System;
using System.IO;

namespace Solretec.App;

internal sealed class DesktopAppPaths : IAppPaths
{
    /// <summary>
    /// Computed once when the type initializes; the Create option makes the application-data folder
    /// exist, but the Solretec folder and its children are not created here.
    /// </summary>
    private static readonly string Root = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create),
        "Solretec");

    public string AccountsDirectory => Path.Combine(Root, "accounts");
    public string PlayersDirectory => Path.Combine(Root, "players");
    public string LoginPreferencesFilePath => Path.Combine(Root, "login-preferences.json");
    public string MigrationPreferencesFilePath => Path.Combine(Root, "migration-preferences.json");
    public string PendingSyncSavesDirectory => Path.Combine(Root, "pending-sync-saves");
    public string PendingSyncMetadataFilePath => Path.Combine(Root, "pending-sync-metadata.json");
}
