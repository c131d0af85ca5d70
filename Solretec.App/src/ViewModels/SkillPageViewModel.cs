using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Events;
using Solretec.Core.PlayerModel;
using Solretec.Core.Services;

namespace Solretec.App.ViewModels;

/// <summary>
/// What every skill page shares: the header (level, XP bar and text, the skill tree button with its unspent
/// points, the tool/potion/cape lines), its activity cards, starting and stopping them through the Core, and why
/// the last one stopped. The views name these members differently; each page maps its names onto these with
/// <see cref="Alias"/>. Refreshes on <see cref="GameService.Updated"/> at the time of the last tick.
/// Only the page shown last listens to the game, so pages opened again and again don't pile up handlers.
/// </summary>
public abstract partial class SkillPageViewModel : ViewModelBase
{
    private static readonly XpTableRepository XpTable = new();
    private static readonly GatheringToolDefinitionRepository GatheringTools = new();
    private static SkillPageViewModel? _listening;

    private readonly Action<string>? _openSkillTree;
    private readonly DelegateEventHandler<ActivityStoppedEvent> _stopHandler;
    private readonly Dictionary<string, string[]> _aliases = [];

    protected SkillPageViewModel(GameService game, string skillId, Action<string>? openSkillTree)
    {
        Game = game;
        SkillId = skillId;
        _openSkillTree = openSkillTree;
        _stopHandler = new((_, e) => OnActivityStopped(e));
        _listening?.StopListening();
        _listening = this;
        Game.Updated += OnUpdated;
        Game.Engine.Register(_stopHandler);
    }

    protected GameService Game { get; }
    protected Player Player => Game.Player;

    public string SkillId { get; }

    /// <summary>Every card of the page, refreshed with the header.</summary>
    protected List<ActivityCardViewModel> Cards { get; } = [];

    [ObservableProperty] private int _level = 1;
    [ObservableProperty] private double _xpFraction;
    [ObservableProperty] private long _xpToNext;
    [ObservableProperty] private string _xpText = "";
    [ObservableProperty] [NotifyPropertyChangedFor(nameof(HasUnspentTreePoints), nameof(UnspentTreePointsText))]
    private int _unspentTreePoints;

    [ObservableProperty] private StatusLineViewModel _toolLine = StatusLineViewModel.None;
    [ObservableProperty] private StatusLineViewModel _potionLine = StatusLineViewModel.None;
    [ObservableProperty] private StatusLineViewModel _capeLine = StatusLineViewModel.None;

    /// <summary>Why this skill's activity last stopped, or why a card didn't start; null when nothing to say.</summary>
    [ObservableProperty] [NotifyPropertyChangedFor(nameof(HasStopReason))]
    private string? _stopReason;

    public bool HasSkillTree => Game.SkillTree.GetNodes(SkillId).Count > 0;
    public bool HasUnspentTreePoints => UnspentTreePoints > 0;
    public string UnspentTreePointsText => UnspentTreePoints.ToString();
    public bool HasStopReason => StopReason is not null;

    [RelayCommand]
    private void OpenSkillTree() => _openSkillTree?.Invoke(SkillId);

    /// <summary>A card click: stops the card's activity when it runs, starts it otherwise (the Core checks the level).</summary>
    public void Toggle(ActivityCardViewModel card)
    {
        var now = DateTime.UtcNow;
        if (Player.State.CurrentActivityId == card.Id)
            Game.Activities.StopActivity(Player);
        else if (Game.Activities.StartActivity(Player, card.Id, now))
            SetStopReason(null, null);
        else
            SetStopReason(card.Id, $"{card.DisplayName} needs level {card.Definition.RequiredLevel}.");
        Refresh(Now);
    }

    /// <summary>The time of the last tick: what the page shows is the state the engine left.</summary>
    protected DateTime Now => Player.LastSeenAt;

    public void Refresh(DateTime now)
    {
        var skill = Player.Skills.All.GetValueOrDefault(SkillId);
        var xp = skill?.Experience ?? 0;
        Level = skill?.Level ?? 1;
        var from = XpTable.GetRequiredXp(SkillId, Level);
        var to = XpTable.GetRequiredXp(SkillId, Level + 1);
        var atMax = to == long.MaxValue;
        XpFraction = atMax ? 1 : Math.Clamp((double)(xp - from) / (to - from), 0, 1);
        XpToNext = atMax ? 0 : Math.Max(0, to - xp);
        XpText = atMax ? $"{xp:N0} XP · max level" : $"{xp - from:N0} / {to - from:N0} XP · {XpToNext:N0} to level {Level + 1}";
        UnspentTreePoints = HasSkillTree ? Game.SkillTree.GetEarnedPoints(Player, SkillId) - Game.SkillTree.GetSpentPoints(Player, SkillId) : 0;

        var tool = Player.ToolLoadout.TryGetValue(SkillId, out var toolId) ? GatheringTools.GetByItemId(toolId) : null;
        ToolLine = tool is null ? StatusLineViewModel.None : new($"🔧 {ItemName(tool.ItemId)}: +{tool.SpeedBonus:P0} speed", true);
        var potion = SkillSpeedBoost.TotalBonus(Player, SkillId, now);
        PotionLine = potion > 0 ? new($"🧪 Potion: +{potion:P0} speed", true) : StatusLineViewModel.None;
        var cape = Game.Engine.GetEquippedCape(Player, SkillId);
        CapeLine = cape is null ? StatusLineViewModel.None : new($"🧣 {ItemName(cape.ItemId)}", true);

        foreach (var card in Cards)
            card.Refresh(now);
        OnRefresh(now);
    }

    /// <summary>A page's own state beyond the header and cards.</summary>
    protected virtual void OnRefresh(DateTime now)
    {
    }

    /// <summary>A line for the activity of this page that runs, or why the last one stopped.</summary>
    protected StatusLineViewModel ActivityLine() =>
        StopReason is { } reason ? new(reason, true)
        : Cards.FirstOrDefault(c => c.IsActive) is { } running ? new($"Working on {running.DisplayName}", true)
        : StatusLineViewModel.None;

    /// <summary>Raises <paramref name="alias"/> whenever <paramref name="canonical"/> changes.</summary>
    protected void Alias(string canonical, params string[] alias) =>
        _aliases[canonical] = [.. _aliases.GetValueOrDefault(canonical, []), .. alias];

    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);
        if (e.PropertyName is { } name && _aliases.TryGetValue(name, out var aliases))
            foreach (var alias in aliases)
                base.OnPropertyChanged(new PropertyChangedEventArgs(alias));
    }

    protected string ItemName(string itemId) => Game.ItemDefinitions.GetById(itemId)?.DisplayName ?? itemId;

    private void OnUpdated() => Refresh(Now);

    private void OnActivityStopped(ActivityStoppedEvent e)
    {
        if (Cards.All(c => c.Id != e.ActivityId)) return;
        SetStopReason(e.ActivityId, e.Reason switch
        {
            ActivityStopReason.FireOut => "Stopped: the fire is out.",
            ActivityStopReason.OutOfMaterials => "Stopped: out of materials.",
            ActivityStopReason.InventoryFull => "Stopped: inventory full.",
            _ => "Stopped: level too low.",
        });
    }

    private void SetStopReason(string? activityId, string? reason)
    {
        StopReason = reason;
        foreach (var card in Cards)
            card.StatusText = card.Id == activityId ? reason : null;
    }

    private void StopListening()
    {
        Game.Updated -= OnUpdated;
        Game.Engine.Unregister(_stopHandler);
    }
}
