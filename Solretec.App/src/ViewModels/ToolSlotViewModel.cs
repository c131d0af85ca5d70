/*
 * Shows one gathering skill's slot: the equipped tool's name, tooltip and rarity accent, or an
 * empty state with a plus glyph. Begin hands the skill id to ToolsViewModel.Begin, which opens
 * that skill's picker.
 */
using Avalonia.Media;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Content.Models;

namespace Solretec.App.ViewModels;

/// <summary>One gathering skill's tool slot on the Tools page.</summary>
public sealed partial class ToolSlotViewModel(string skillId, ItemDef? tool, ToolsViewModel page)
{
    public string SkillLabel { get; } = SkillName(skillId);
    public string ToolName { get; } = tool?.DisplayName ?? "None";
    public string TooltipText => tool is null ? $"No {SkillLabel} tool equipped" : $"{SkillLabel}: {tool.DisplayName}";
    public IBrush? AccentBrush { get; } = tool is null ? null : GearViewModel.RarityBrush(tool.Rarity);
    public IImage? ToolIcon => null;
    public bool HasTool => tool is not null;
    public bool IsEmpty => tool is null;
    public string EmptyGlyph => "+";

    /// <summary>
    /// Capitalises only the first letter, so "mining" gives "Mining". The id must not be empty.
    /// </summary>
    internal static string SkillName(string skillId) => char.ToUpperInvariant(skillId[0]) + skillId[1..];

    [RelayCommand]
    private void Begin() => page.Begin(skillId);
}
