using Avalonia.Media;
using Solretec.Core.Content.Models;

namespace Solretec.App.ViewModels;

/// <summary>A combat area's wiki page: its level, Slayer gate and the enemies it spawns.</summary>
public sealed class WikiAreaDetailViewModel(AreaDef def, IReadOnlyList<WikiEnemyViewModel> enemies)
{
    public AreaDef Def { get; } = def;
    public IImage? Banner => null;
    public string Name => Def.DisplayName;
    public int RecommendedCombatLevel => Def.RecommendedCombatLevel;
    public bool IsSlayerRequired => Def.SlayerLevelRequired > 0;
    public int SlayerLevelRequired => Def.SlayerLevelRequired;
    public string Description => Def.Description;
    public IReadOnlyList<WikiEnemyViewModel> Enemies { get; } = enemies;
}
