/*
 * Builds one activity card per woodcutting tree in ContentDatabase.WoodcuttingTrees, each given
 * the page's Toggle as its callback, and adds those cards to the inherited Cards list. The header
 * values are exposed again under a second set of names that read the base members. Each Alias call
 * pairs a base name with its second name, and all pairings happen before Refresh(Now), so that
 * first refresh runs with the cards and pairings already in place.
 */
using Solretec.Core.Content;

namespace Solretec.App.ViewModels;

/// <summary>The Woodcutting page: one node card per tree (WoodcuttingView.axaml names the header members).</summary>
public sealed class WoodcuttingViewModel : SkillPageViewModel
{
    public WoodcuttingViewModel(GameService game, Action<string>? openSkillTree = null) : base(game, "woodcutting", openSkillTree)
    {
        ActivityNodes = ContentDatabase.WoodcuttingTrees.Select(t => new ActivityCardViewModel(game, t, Toggle)).ToList();
        Cards.AddRange(ActivityNodes);
        Alias(nameof(XpFraction), nameof(XpProgress));
        Alias(nameof(XpText), nameof(XpStateLabel));
        Alias(nameof(PotionLine), nameof(PotionBoost));
        Alias(nameof(ToolLine), nameof(ToolBoost));
        Alias(nameof(CapeLine), nameof(CapeBoost));
        Refresh(Now);
    }

    public IReadOnlyList<ActivityCardViewModel> ActivityNodes { get; }

    public double XpProgress => XpFraction;
    public string XpStateLabel => XpText;
    public StatusLineViewModel PotionBoost => PotionLine;
    public StatusLineViewModel ToolBoost => ToolLine;
    public StatusLineViewModel CapeBoost => CapeLine;
}
