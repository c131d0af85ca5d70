/*
 * Builds the Thieving page on top of the shared skill page: targets from the content database, a
 * feed of gold and item gains, and banners for catch chance, boost and stun that are recomputed on
 * each refresh. Gain handlers are registered with the engine, and a static field remembers the
 * last page built so a new page can unregister the old page's handlers. SelectTarget toggles
 * pickpocketing and then refreshes. OnRefresh fills plain properties and raises their change
 * notifications by hand.
 */
using System.Collections.ObjectModel;
using Avalonia.Media;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Content;
using Solretec.Core.Events;

namespace Solretec.App.ViewModels;

/// <summary>
/// The Thieving page: gold, the Thieving level, the targets with their catch chance, and the feed of what each
/// steal gave. Picking a target starts pickpocketing it (ThievingService), picking it again stops; ThievingSystem
/// rolls the steals as the engine ticks and ThievingCaughtHandler stuns a caught thief.
/// </summary>
public sealed partial class ThievingViewModel : SkillPageViewModel
{
    /// <summary>
    /// The feed keeps the eight newest chips, and AddChip drops the ninth.
    /// </summary>
    private const int DropFeedSize = 8;
    private static readonly Color GoldChip = Color.FromArgb(0x60, 0xD8, 0xA6, 0x57);
    private static readonly Color ItemChip = Color.FromArgb(0x60, 0x5E, 0x9B, 0x4C);
    private static ThievingViewModel? _feeding;

    private readonly DelegateEventHandler<GoldGainedEvent> _goldHandler;
    private readonly DelegateEventHandler<ItemGainedEvent> _itemHandler;

    public ThievingViewModel(GameService game, Action<string>? openSkillTree = null) : base(game, "thieving", openSkillTree)
    {
        Targets = new(ContentDatabase.ThievingTargets.Select(t => new ThievingTargetCardViewModel(t.Id, t.DisplayName, t.RequiredLevel, t.XpPerAction)));
        _goldHandler = new((_, e) =>
        {
            // Only gains whose source is this skill enter the feed, so gold from other activities
            // stays out of it.
            if (e.Source == SkillId) AddChip($"+{e.Amount:N0} gold", GoldChip);
        });
        _itemHandler = new((_, e) =>
        {
            if (e.Source == SkillId) AddChip($"+{e.Amount} {ItemName(e.ItemId)}", ItemChip);
        });
        // Like the page's own refresh, only the page shown last keeps a feed.
        if (_feeding is { } previous)
        {
            previous.Game.Engine.Unregister(previous._goldHandler);
            previous.Game.Engine.Unregister(previous._itemHandler);
        }
        _feeding = this;
        game.Engine.Register(_goldHandler);
        game.Engine.Register(_itemHandler);
        Alias(nameof(XpFraction), nameof(XpFill));
        Alias(nameof(XpText), nameof(XpBarText));
        Refresh(Now);
    }

    /// <summary>A header line: its text, and whether it shows.</summary>
    public sealed record Banner(string BannerText, bool IsActive);

    public string BankGold { get; private set; } = "";
    public double XpFill => XpFraction;
    public string XpBarText => XpText;

    public bool HasActiveGlobalBoost { get; private set; }
    public string GlobalBoostCountdown { get; private set; } = "";
    public Banner GlobalBoost { get; private set; } = new("", false);
    public Banner Caught { get; private set; } = new("", false);

    public ObservableCollection<CombatDropChipViewModel> DropFeed { get; } = [];
    public ObservableCollection<ThievingTargetCardViewModel> Targets { get; }

    [RelayCommand]
    private void SelectTarget(string targetId)
    {
        // Picking the running target stops it. Any other pick asks StartThieving to start at the
        // wall-clock time, and its result isn't checked here, so the refresh shows whatever state
        // the Core left.
        if (Player.State.CurrentActivityId == targetId)
            Game.Thieving.StopThieving(Player);
        else
            Game.Thieving.StartThieving(Player, targetId, DateTime.UtcNow);
        Refresh(Now);
    }

    protected override void OnRefresh(DateTime now)
    {
        var player = Player;
        BankGold = player.Wallet.Gold.ToString("N0");

        // now is the last tick time, so the countdown follows the engine: a reduction ending 90 s
        // after that tick shows 90 s left.
        var boostLeft = player.State.ThievingCatchChanceReductionUntil - now;
        HasActiveGlobalBoost = boostLeft > TimeSpan.Zero;
        GlobalBoostCountdown = HasActiveGlobalBoost ? ActivityCardViewModel.FormatTime(boostLeft) : "";
        GlobalBoost = new($"Catch chance −{player.State.ThievingCatchChanceReductionBonus:P0} ({GlobalBoostCountdown} left)", HasActiveGlobalBoost);
        // ThievingCaughtHandler stamps the stun on the wall clock, so it is read against the wall clock.
        var stunLeft = player.State.StunUntil - DateTime.UtcNow;
        // Ceiling rounds up, so 2.1 s left shows "3s". The banner hides once StunUntil has passed.
        Caught = new($"Caught! Stunned for {Math.Ceiling(stunLeft.TotalSeconds)}s", stunLeft > TimeSpan.Zero);

        foreach (var card in Targets)
        {
            card.IsActive = player.State.CurrentActivityId == card.Target;
            // The "0.#" format shows a decimal only when needed: 3.0 s gives "3s" and 2.5 s gives
            // "2.5s".
            card.SubLabel = $"{card.Xp} XP · {Game.Engine.GetThievingEffectiveDuration(player, card.Target, now).TotalSeconds:0.#}s";
            // The engine returns a fraction, so 0.1234 becomes 12.3 after scaling and rounding to
            // one place.
            card.CatchChancePercent = Math.Round(Game.Engine.GetThievingCatchChance(player, card.Target, now) * 100, 1);
            // Only the running target shows a stun countdown, and only while the Caught banner is
            // active.
            card.CooldownText = card.IsActive && Caught.IsActive ? $"Stunned {Math.Ceiling(stunLeft.TotalSeconds)}s" : null;
        }
        // These properties have plain setters that raise nothing, so each one is announced here
        // after all the values are set.
        OnPropertyChanged(nameof(BankGold));
        OnPropertyChanged(nameof(HasActiveGlobalBoost));
        OnPropertyChanged(nameof(GlobalBoostCountdown));
        OnPropertyChanged(nameof(GlobalBoost));
        OnPropertyChanged(nameof(Caught));
    }

    private void AddChip(string text, Color color)
    {
        DropFeed.Insert(0, new CombatDropChipViewModel(text, color));
        // The newest chip sits at index 0, so with nine entries index 8, the oldest, is removed.
        if (DropFeed.Count > DropFeedSize) DropFeed.RemoveAt(DropFeedSize);
    }
}
