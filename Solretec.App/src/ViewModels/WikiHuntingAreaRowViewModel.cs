/*
 * One row of the hunting article: an area, its contract target's name, combat level and XP per
 * kill.
 */
namespace Solretec.App.ViewModels;

public sealed class WikiHuntingAreaRowViewModel(string name, string target, int combatLevel, int xpPerKill)
{
    public string Name { get; } = name;
    public string Target { get; } = target;
    public int CombatLevel { get; } = combatLevel;
    public int XpPerKill { get; } = xpPerKill;
}
