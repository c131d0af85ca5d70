using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Content;
using Solretec.Core.Content.Models;
using Solretec.Core.Services;

namespace Solretec.App.ViewModels;

/// <summary>
/// One skill's tree: its points and its nodes in three columns: nodes with a signature ability under Signature,
/// the Yield branch under Yield, the Speed and Efficiency branches under Efficiency. Back returns to the page
/// that opened it (none from the sidebar).
/// </summary>
public sealed partial class SkillTreeViewModel : ViewModelBase
{
    private readonly GameService _game;
    private readonly string _skillId;
    private readonly Action? _back;

    public SkillTreeViewModel(GameService game, string skillId, Action? back = null)
    {
        _game = game;
        _skillId = skillId;
        _back = back;
        Title = $"{char.ToUpperInvariant(skillId[0])}{skillId[1..]} Skill Tree";
        var nodes = game.SkillTree.GetNodes(skillId);
        var cards = nodes.Select(n => new SkillTreeNodeCardViewModel(n, nodes.FirstOrDefault(r => r.Id == n.RequiresNodeId)?.DisplayName, this)).ToList();
        SignatureNodes = cards.Where(c => c.Def.SignatureAbility != SkillTreeSignatureAbility.None).ToList();
        YieldNodes = cards.Except(SignatureNodes).Where(c => c.Def.Branch == SkillTreeBranch.Yield).ToList();
        EfficiencyNodes = cards.Except(SignatureNodes).Except(YieldNodes).ToList();
        if (cards.Count == 0) StatusMessage = "This skill's tree has no nodes yet.";
        RefreshOnUpdates(game, Refresh);
        Refresh();
    }

    /// <summary>The skill the sidebar's Skill tree entry opens: the first one with tree nodes.</summary>
    public static string FirstSkillId => ContentDatabase.SkillTreeNodes[0].SkillId;

    public string Title { get; }
    public bool CanGoBack => _back is not null;
    public IReadOnlyList<SkillTreeNodeCardViewModel> EfficiencyNodes { get; }
    public IReadOnlyList<SkillTreeNodeCardViewModel> YieldNodes { get; }
    public IReadOnlyList<SkillTreeNodeCardViewModel> SignatureNodes { get; }

    /// <summary>The Core defines no yield subtitle: left empty.</summary>
    public string YieldSubtitle => "";

    [ObservableProperty] private int _level;
    [ObservableProperty] private int _earnedPoints;
    [ObservableProperty] private int _spentPoints;
    [ObservableProperty] private int _bonusPoints;
    [ObservableProperty] private int _availablePoints;
    /// <summary>The Tree Reset Scrolls in the bag; a reset takes one.</summary>
    [ObservableProperty] private int _resetScrollCount;
    [ObservableProperty] [NotifyPropertyChangedFor(nameof(HasStatusMessage))] private string? _statusMessage;
    public bool HasStatusMessage => StatusMessage is not null;

    [RelayCommand]
    private void Back() => _back?.Invoke();

    [RelayCommand]
    private void ResetTree()
    {
        var spent = SpentPoints;
        StatusMessage = _game.SkillTree.ResetTree(_game.Player, _skillId)
            ? $"Tree reset: {spent} point(s) refunded."
            : "Reset Tree needs a Tree Reset Scroll: buy one in the Shop.";
        Refresh();
    }

    internal void Unlock(SkillTreeNodeDef node)
    {
        _game.SkillTree.Unlock(_game.Player, _skillId, node.Id);
        Refresh();
    }

    private void Refresh()
    {
        var player = _game.Player;
        Level = player.Skills.All.TryGetValue(_skillId, out var skill) ? skill.Level : 1;
        EarnedPoints = _game.SkillTree.GetEarnedPoints(player, _skillId);
        SpentPoints = _game.SkillTree.GetSpentPoints(player, _skillId);
        BonusPoints = _game.SkillTree.GetMasteryBonusPoints(player, _skillId);
        AvailablePoints = EarnedPoints - SpentPoints;
        ResetScrollCount = _game.Inventory.GetQuantity(player, SkillTreeService.ResetScrollItemId);
        foreach (var card in EfficiencyNodes.Concat(YieldNodes).Concat(SignatureNodes))
        {
            card.IsUnlocked = _game.SkillTree.IsUnlocked(player, _skillId, card.Def.Id);
            card.IsAvailable = _game.SkillTree.CanUnlock(player, _skillId, card.Def.Id);
        }
    }
}
