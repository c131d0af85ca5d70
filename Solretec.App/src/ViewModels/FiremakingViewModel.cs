/*
 * Builds the Firemaking page from the content's log list, with one card per log, each wired to the
 * base page's Toggle and added to its Cards list. Each page refresh replaces the fire snapshot and
 * shows a cap-boost line only while a boost is above zero. The log card subclass re-exposes base
 * card values under the names FiremakingView binds, and adds an owned count and a requirement
 * line.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using Solretec.Core.Content;
using Solretec.Core.Content.Models;
using Solretec.Core.PlayerModel;

namespace Solretec.App.ViewModels;

/// <summary>The Firemaking page: one card per log (burning one keeps the shared fire lit) and the fire bar.</summary>
public sealed partial class FiremakingViewModel : SkillPageViewModel
{
    public FiremakingViewModel(GameService game, Action<string>? openSkillTree = null) : base(game, "firemaking", openSkillTree)
    {
        Logs = ContentDatabase.FiremakingLogs.Select(l => new FiremakingLogCardViewModel(game, l, Toggle)).ToList();
        Cards.AddRange(Logs);
        Refresh(Now);
    }

    public IReadOnlyList<FiremakingLogCardViewModel> Logs { get; }
    [ObservableProperty] private FireViewModel _fire = null!;
    [ObservableProperty] private StatusLineViewModel _fireStatus = StatusLineViewModel.None;

    protected override void OnRefresh(DateTime now)
    {
        // A new snapshot on every refresh, because FireViewModel fixes its values at construction;
        // assigning a new instance raises the change notification for the bound bar.
        Fire = new FireViewModel(Player, now);
        var capBoost = FireCapBoost.TotalBonus(Player, now);
        // The boost is computed again here because Fire keeps its cap only inside its constructor.
        FireStatus = capBoost > TimeSpan.Zero ? new($"Fire cap +{ActivityCardViewModel.FormatTime(capBoost)}", true) : StatusLineViewModel.None;
    }
}

/// <summary>A log card of FiremakingView's own template, under the names it binds.</summary>
public sealed partial class FiremakingLogCardViewModel(GameService game, FiremakingLogDef log, Action<ActivityCardViewModel> toggle)
    : ActivityCardViewModel(game, log, toggle)
{
    public ICommand BurnCommand => SelectCommand;
    public Avalonia.Media.IBrush TierBrush => AccentBrush;
    public string Name => DisplayName;
    public string XpText => ExperienceDisplay;
    /// <summary>
    /// Each extra drop reads as its name and chance, and P0 rounds to whole percent, so a 0.05
    /// chance shows as "(5%)".
    /// </summary>
    public string BonusDropText => string.Join(", ", log.LootTable.Select(d => $"{ItemName(d.ItemId)} ({d.Chance:P0})"));
    public bool HasBonusDrop => log.LootTable.Count > 0;
    public Avalonia.Media.IImage? Image => null;
    public bool HasImage => false;

    // The Core has no cooldown for burning.
    public bool IsCooldown => false;
    public string CooldownText => "";

    [ObservableProperty] private string _ownedText = "";
    [ObservableProperty] private bool _hasOwned;
    [ObservableProperty] [NotifyPropertyChangedFor(nameof(HasRequirement))] private string? _requirementText;
    public bool HasRequirement => RequirementText is not null;
    public string TimeToFinishText => TimeLeftDisplay;

    public override void Refresh(DateTime now)
    {
        // The base card refreshes first, and the values read below come from it.
        base.Refresh(now);
        var owned = Owned(Id);
        OwnedText = owned.ToString("N0");
        HasOwned = owned > 0;
        // A status message wins. Otherwise a locked card shows its warning, and an unlocked card
        // gets null, which hides the requirement row through HasRequirement.
        RequirementText = StatusText ?? (IsLocked ? WarningText : null);
        // TimeToFinishText only forwards TimeLeftDisplay, so it needs its own notification for the
        // view to update.
        OnPropertyChanged(nameof(TimeToFinishText));
    }
}
