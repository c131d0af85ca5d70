using System.Collections.ObjectModel;
using Avalonia.Media;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Content;
using Solretec.Core.Events;
using Solretec.Core.PlayerModel;
using Solretec.Core.Services;

namespace Solretec.App.ViewModels;

/// <summary>
/// The Thieving page: gold, the Thieving level, the targets with their catch chance, and the feed of what each
/// steal gave. Picking a target starts pickpocketing it (ThievingService), picking it again stops; ThievingSystem
/// rolls the steals as the engine ticks and ThievingCaughtHandler stuns a caught thief.
/// </summary>
public sealed partial class ThievingViewModel : ViewModelBase
{
    private const string SkillId = "thieving";
    private const int DropFeedSize = 8;
    private static readonly XpTableRepository XpTable = new();
    private static readonly Color GoldChip = Color.FromArgb(0x60, 0xD8, 0xA6, 0x57);
    private static readonly Color ItemChip = Color.FromArgb(0x60, 0x5E, 0x9B, 0x4C);

    private readonly GameService _game;
    private readonly Action<string>? _openSkillTree;

    public ThievingViewModel(GameService game, Action<string>? openSkillTree = null)
    {
        _game = game;
        _openSkillTree = openSkillTree;
        Targets = new(ContentDatabase.ThievingTargets.Select(t => new ThievingTargetCardViewModel(t.Id, t.DisplayName, t.RequiredLevel, t.XpPerAction)));
        game.Engine.Register(new DelegateEventHandler<GoldGainedEvent>((_, e) =>
        {
            if (e.Source == SkillId) AddChip($"+{e.Amount:N0} gold", GoldChip);
        }));
        game.Engine.Register(new DelegateEventHandler<ItemGainedEvent>((_, e) =>
        {
            if (e.Source == SkillId) AddChip($"+{e.Amount} {game.ItemDefinitions.GetById(e.ItemId)?.DisplayName ?? e.ItemId}", ItemChip);
        }));
        game.Updated += Refresh;
        Refresh();
    }

    /// <summary>A header line: its text, and whether it shows.</summary>
    public sealed record Banner(string BannerText, bool IsActive);

    public string BankGold { get; private set; } = "";
    public int Level { get; private set; }
    public double XpFill { get; private set; }
    public string XpBarText { get; private set; } = "";

    /// <summary>The tree button shows for skills with a skill tree; Thieving has none yet.</summary>
    public bool IsGlobalBoostActive => ProficiencyService.IsMigratedToSkillTree(SkillId);
    public bool HasActiveGlobalBoost { get; private set; }
    public string GlobalBoostCountdown { get; private set; } = "";
    public Banner GlobalBoost { get; private set; } = new("", false);
    public Banner Caught { get; private set; } = new("", false);

    public ObservableCollection<CombatDropChipViewModel> DropFeed { get; } = [];
    public ObservableCollection<ThievingTargetCardViewModel> Targets { get; }

    [RelayCommand]
    private void ActivateGlobalBoost() => _openSkillTree?.Invoke(SkillId);

    [RelayCommand]
    private void SelectTarget(string targetId)
    {
        var player = _game.Player;
        if (player.State.CurrentActivityId == targetId)
            _game.Thieving.StopThieving(player);
        else
            _game.Thieving.StartThieving(player, targetId, DateTime.UtcNow);
        Refresh();
    }

    internal void Refresh()
    {
        var player = _game.Player;
        var now = DateTime.UtcNow;
        var skill = player.Skills.All.GetValueOrDefault(SkillId) ?? new SkillProgress();
        long floor = XpTable.GetRequiredXp(SkillId, skill.Level);
        long next = XpTable.GetRequiredXp(SkillId, skill.Level + 1);
        BankGold = player.Wallet.Gold.ToString("N0");
        Level = skill.Level;
        XpFill = (double)(skill.Experience - floor) / (next - floor);
        XpBarText = $"{skill.Experience:N0} / {next:N0} XP";

        var boostLeft = player.State.ThievingCatchChanceReductionUntil - now;
        HasActiveGlobalBoost = boostLeft > TimeSpan.Zero;
        GlobalBoostCountdown = HasActiveGlobalBoost ? $"{boostLeft:m\\:ss}" : "";
        GlobalBoost = new($"Catch chance −{player.State.ThievingCatchChanceReductionBonus:P0} ({GlobalBoostCountdown} left)", HasActiveGlobalBoost);
        var stunLeft = player.State.StunUntil - now;
        Caught = new($"Caught! Stunned for {Math.Ceiling(stunLeft.TotalSeconds)}s", stunLeft > TimeSpan.Zero);

        foreach (var card in Targets)
        {
            card.IsActive = player.State.CurrentActivityId == card.Target;
            card.SubLabel = $"{card.Xp} XP · {_game.Engine.GetThievingEffectiveDuration(player, card.Target, now).TotalSeconds:0.#}s";
            card.CatchChancePercent = Math.Round(_game.Engine.GetThievingCatchChance(player, card.Target, now) * 100, 1);
            card.CooldownText = card.IsActive && Caught.IsActive ? $"Stunned {Math.Ceiling(stunLeft.TotalSeconds)}s" : null;
        }
        OnPropertyChanged(string.Empty);
    }

    private void AddChip(string text, Color color)
    {
        DropFeed.Insert(0, new CombatDropChipViewModel(text, color));
        if (DropFeed.Count > DropFeedSize) DropFeed.RemoveAt(DropFeedSize);
    }
}
