/*
 * Builds one quest card from a QuestDef and the player's quest progress, both read through
 * GameService. The reward lines are fixed at construction. Everything else is recomputed by
 * Refresh, which QuestViewModel calls for every card with the last tick's time. Start and TurnIn
 * act through the quest service and then ask the owner to refresh all cards, so prerequisites
 * shown on other cards update too.
 */
using Avalonia.Media;
using Avalonia.Media.Immutable;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Content.Models;
using Solretec.Core.Services;

namespace Solretec.App.ViewModels;

/// <summary>One quest: rewards, missing prerequisite quests, objectives, timer, and its Start and Turn In buttons.</summary>
public sealed partial class QuestCardViewModel : ObservableObject
{
    /// <summary>
    /// Colours for met and unmet objective lines. They are shared static instances, so lines built
    /// on different refreshes still compare equal.
    /// </summary>
    private static readonly IBrush MetBrush = new ImmutableSolidColorBrush(0xFF7BC47F);
    private static readonly IBrush UnmetBrush = new ImmutableSolidColorBrush(0xFFD4537E);

    private readonly GameService _game;
    private readonly QuestDef _def;
    private readonly QuestViewModel _owner;

    public QuestCardViewModel(GameService game, QuestDef def, QuestViewModel owner)
    {
        _game = game;
        _def = def;
        _owner = owner;
        // Gold appears only when it is above zero. Items show their display name, or the raw id
        // when no definition is found.
        RewardsSummary =
        [
            .. def.Reward.Gold is > 0 ? [$"{def.Reward.Gold:N0} gold"] : Array.Empty<string>(),
            .. (def.Reward.Items ?? []).Select(i => $"{i.Quantity}× {game.ItemDefinitions.GetById(i.ItemId)?.DisplayName ?? i.ItemId}"),
            .. (def.Reward.SkillXp ?? []).Select(x => $"{x.Xp:N0} {SkillName(x.SkillId)} XP"),
        ];
    }

    public string Name => _def.DisplayName;
    public string Description => _def.Description;
    /// <summary>The Core gives quests no difficulty: left empty.</summary>
    public string Difficulty => "";
    public IReadOnlyList<string> RewardsSummary { get; }

    [ObservableProperty] private IReadOnlyList<string> _missingRequirements = [];
    [ObservableProperty] private bool _hasMissingRequirements;
    [ObservableProperty] private IReadOnlyList<QuestRequirementLineViewModel> _requirementLines = [];
    [ObservableProperty] private bool _isNotStarted;
    [ObservableProperty] private bool _isInProgress;
    [ObservableProperty] private bool _isTurnedIn;
    [ObservableProperty] private double _progressFraction;
    [ObservableProperty] private string _progressLabel = "";
    [ObservableProperty] private bool _canStart;
    [ObservableProperty] private bool _canTurnIn;
    [ObservableProperty] private string? _blockReason;

    [RelayCommand]
    private void Start()
    {
        // Uses the last tick's time rather than the wall clock, matching the time that Refresh is
        // given.
        _game.Quests.StartQuest(_game.Player, _def.Id, _game.Player.LastSeenAt);
        _owner.Refresh();
    }

    [RelayCommand]
    private void TurnIn()
    {
        _game.Quests.TurnInQuest(_game.Player, _def.Id, _game.Player.LastSeenAt);
        _owner.Refresh();
    }

    internal void Refresh(DateTime now)
    {
        var player = _game.Player;
        var progress = player.Progress.Quests.GetValueOrDefault(_def.Id);
        // A quest with no progress entry counts as not started.
        var state = progress?.State ?? QuestState.NotStarted;
        IsNotStarted = state == QuestState.NotStarted;
        IsInProgress = state == QuestState.InProgress;
        IsTurnedIn = state == QuestState.TurnedIn;

        var missing = _game.Quests.GetMissingPrerequisiteQuestIds(player, _def.Id)
            .Select(id => _game.QuestDefinitions.GetById(id)?.DisplayName ?? id).ToList();
        // A list is replaced only when its contents differ, so bound views are not rebuilt on
        // every tick.
        if (!missing.SequenceEqual(MissingRequirements)) MissingRequirements = missing;
        HasMissingRequirements = missing.Count > 0;
        var lines = _game.Quests.GetObjectiveStatuses(player, _def.Id)
            .Select(s => new QuestRequirementLineViewModel(Label(s), s.IsMet ? MetBrush : UnmetBrush)).ToList();
        if (!lines.SequenceEqual(RequirementLines)) RequirementLines = lines;

        CanStart = _game.Quests.CanStart(player, _def.Id);
        // No reason is shown once the quest has started or when it can start. Otherwise missing
        // prerequisites are named first, and the generic message is the fallback.
        BlockReason = !IsNotStarted || CanStart ? null
            : missing.Count > 0 ? $"Turn in {string.Join(", ", missing)} first."
            : "You don't have every requirement yet.";

        CanTurnIn = _game.Quests.IsReadyToTurnIn(player, _def.Id, now);
        // For a quest that is not in progress, the bar and label keep their last values.
        if (!IsInProgress) return;
        // Example: a one-hour quest started 15 minutes ago has 45 minutes left, a fraction of 0.25
        // and the label "0:45:00 left". Once the quest can be turned in, the bar is full.
        var left = _def.Duration - (now - progress!.StartedAt!.Value);
        ProgressFraction = CanTurnIn ? 1 : 1 - left / _def.Duration;
        ProgressLabel = CanTurnIn ? "Ready to turn in" : $"{left:h\\:mm\\:ss} left";
    }

    /// <summary>
    /// Any objective type not listed here is shown as a gold amount.
    /// </summary>
    private string Label(QuestObjectiveStatus s) => s.Type switch
    {
        QuestObjectiveType.KillEnemy => $"Defeat {_game.EnemyDefinitions.GetById(s.TargetId)?.DisplayName ?? s.TargetId}: {s.Current}/{s.Required}",
        QuestObjectiveType.CollectItem => $"{_game.ItemDefinitions.GetById(s.TargetId)?.DisplayName ?? s.TargetId}: {s.Current}/{s.Required}",
        QuestObjectiveType.ReachSkillLevel => $"{SkillName(s.TargetId)} level {s.Required} (now {s.Current})",
        _ => $"Gold: {s.Current:N0}/{s.Required:N0}",
    };

    /// <summary>
    /// Upper-cases the first letter of a skill id, so "mining" becomes "Mining".
    /// </summary>
    private static string SkillName(string skillId) => char.ToUpperInvariant(skillId[0]) + skillId[1..];
}
