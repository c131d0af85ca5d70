namespace Solretec.App;

/// <summary>Where the app keeps its files.</summary>
public interface IAppPaths
{
    /// <summary>One JSON file per player.</summary>
    string PlayersDirectory { get; }
}
