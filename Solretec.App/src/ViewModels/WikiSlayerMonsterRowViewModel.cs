/*
 * One row of the slayer article: a monster's name, the Slayer level it needs and its combat level.
 */
using Avalonia.Media;

namespace Solretec.App.ViewModels;

public sealed class WikiSlayerMonsterRowViewModel(string name, int slayerLevel, int combatLevel)
{
    public string Name { get; } = name;
    public int SlayerLevel { get; } = slayerLevel;
    public int CombatLevel { get; } = combatLevel;
    public IImage? Icon => null;
}
