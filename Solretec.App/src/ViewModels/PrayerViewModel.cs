using System.Collections.ObjectModel;
using Avalonia.Media.Imaging;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Combat;
using Solretec.Core.Content;
using Solretec.Core.Services;

namespace Solretec.App.ViewModels;

/// <summary>
/// The Prayer page (built in code by PrayerView): the Prayer level, the prayer points and the altar that refills
/// them, the ward a Warding Potion lights, the prayers to turn on and off (PrayerService; PrayerDrainSystem
/// drains them in combat), and the bones to bury (the bones' activity).
/// </summary>
public sealed partial class PrayerViewModel : SkillPageViewModel
{
    public PrayerViewModel(GameService game) : base(game, "prayer", null)
    {
        PrayerCards = new(ContentDatabase.Prayers.Select(p => new PrayerToggleCardViewModel(p, TogglePrayer)));
        BoneCards = new(ContentDatabase.PrayerBones.Select(b => new PrayerBoneCardViewModel(game, b, Toggle)));
        Cards.AddRange(BoneCards);
        Alias(nameof(XpFraction), nameof(LevelProgress));
        Refresh(Now);
    }

    public double LevelProgress => XpFraction;

    /// <summary>The bone being buried, or why burying stopped.</summary>
    [ObservableProperty] private StatusLineViewModel _activitySummary = StatusLineViewModel.None;

    [ObservableProperty] private double _prayerPointsFraction;
    [ObservableProperty] private string _prayerPointsText = "";

    public Bitmap? PotionIcon => null;
    public bool HasPotionIcon => PotionIcon is not null;
    [ObservableProperty] private int _potionCount;

    [ObservableProperty] [NotifyPropertyChangedFor(nameof(HasRefillMessage))]
    private string? _refillMessage;
    public bool HasRefillMessage => RefillMessage is not null;

    [ObservableProperty] private string _wardStatusText = "";
    [ObservableProperty] private bool _isWardActive;
    [ObservableProperty] private bool _showWardThreshold;

    /// <summary>The percent of points under which the ward refills them, where the ward's tier lets the player choose.</summary>
    public string WardThresholdText
    {
        get => Player.Prayer.WardThresholdPercent.ToString("0.#");
        set
        {
            if (double.TryParse(value, out var percent))
                Player.Prayer.WardThresholdPercent = percent;
            OnPropertyChanged();
        }
    }

    public ObservableCollection<PrayerToggleCardViewModel> PrayerCards { get; }
    public ObservableCollection<PrayerBoneCardViewModel> BoneCards { get; }

    /// <summary>Scrolls the view to a section ("Active Prayers", "Bury Bones"); set by the view.</summary>
    public Action<string>? ScrollToSection { get; private set; }

    public void SetScrollAction(Action<string> scroll) => ScrollToSection = scroll;

    [RelayCommand]
    private void PrayAtAltar()
    {
        var max = PrayerService.MaxPoints(Level);
        RefillMessage = Player.Prayer.CurrentPoints >= max ? "Your prayer points are already full." : null;
        Game.Prayer.PrayAtAltar(Player);
        Refresh(Now);
    }

    private void TogglePrayer(PrayerToggleCardViewModel card)
    {
        if (card.IsActive)
            Game.Prayer.DeactivatePrayer(Player, card.Definition.Id);
        else
            RefillMessage = Game.Prayer.ActivatePrayer(Player, card.Definition.Id) || card.IsLocked ? null : "No prayer points left: pray at the altar.";
        Refresh(Now);
    }

    protected override void OnRefresh(DateTime now)
    {
        var prayer = Player.Prayer;
        var max = PrayerService.MaxPoints(Level);
        PrayerPointsFraction = prayer.CurrentPoints / max;
        PrayerPointsText = $"{prayer.CurrentPoints:0} / {max} prayer points";
        PotionCount = ContentDatabase.Consumables.Where(c => c.PrayerRestoreAmount > 0).Sum(c => Game.Inventory.GetQuantity(Player, c.ItemId));

        var bone = BoneCards.FirstOrDefault(b => b.IsActive);
        ActivitySummary = bone is not null ? new($"Burying {bone.DisplayName}", true) : new(StopReason ?? "", HasStopReason);

        var tier = ContentDatabase.PrayerWardTiers.FirstOrDefault(t => t.Tier == prayer.WardTier);
        IsWardActive = tier is not null && prayer.WardExpiresAt > now;
        ShowWardThreshold = IsWardActive && tier!.FixedThresholdPercent is null;
        WardStatusText = IsWardActive
            ? $"Ward tier {tier!.Tier}: refills under {tier.FixedThresholdPercent ?? prayer.WardThresholdPercent:0.#}%, {tier.DrainReductionBonus:P0} less drain, {ActivityCardViewModel.FormatTime(prayer.WardExpiresAt!.Value - now)} left"
            : "No ward: a Warding Potion lights one.";

        var combatLevel = CombatLevelCalculator.Calculate(Player);
        foreach (var card in PrayerCards)
        {
            card.IsActive = prayer.ActivePrayerIds.Contains(card.Definition.Id);
            card.IsLocked = combatLevel < card.Definition.RequiredLevel;
        }
    }
}
