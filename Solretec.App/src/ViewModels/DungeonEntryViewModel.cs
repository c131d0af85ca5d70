using Solretec.Core.Content.Models;

namespace Solretec.App.ViewModels;

/// <summary>
/// A dungeon on the Dungeons page: an area whose spawn table holds a dungeon boss. The content defines no
/// dungeon of its own, so the dungeon is named after its area.
/// </summary>
public sealed class DungeonEntryViewModel(AreaDef area, DungeonBossViewModel boss)
{
    public AreaDef Area { get; } = area;
    public string Name => Area.DisplayName;
    public string AreaName => Area.DisplayName;
    public string Description => Area.Description;
    public DungeonBossViewModel Boss { get; } = boss;
}
