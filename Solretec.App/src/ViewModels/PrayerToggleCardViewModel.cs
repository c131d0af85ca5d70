using Avalonia.Media.Imaging;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Content.Models;

namespace Solretec.App.ViewModels;

/// <summary>One prayer on the Prayer page and in the Combat page's loadout: a click turns it on or off (PrayerService).</summary>
public sealed partial class PrayerToggleCardViewModel(PrayerDef prayer, Action<PrayerToggleCardViewModel> toggle) : ObservableObject
{
    public PrayerDef Definition { get; } = prayer;
    public string Name => Definition.DisplayName;
    public string Description => Definition.Description;
    public string DrainText => $"Drains {Definition.DrainPerMinute:0.#} points a minute";
    public string RequirementText => $"Combat level {Definition.RequiredLevel}";
    public Bitmap? Icon => null;
    public bool HasIcon => Icon is not null;

    [ObservableProperty] private bool _isActive;
    [ObservableProperty] [NotifyPropertyChangedFor(nameof(WarningText), nameof(HasWarning))]
    private bool _isLocked;

    // The Combat page's loadout rows (CombatView.BuildPrayerSlot) read the prayer under these names; there a click
    // also keeps it in the style group's loadout (IsDesired), and a locked prayer can't be clicked.
    [ObservableProperty] private bool _isDesired;
    public PrayerDef Slot => Definition;
    public Bitmap? SlotIcon => Icon;
    public string LoadoutHint => $"{Description} {DrainText}.";
    public IRelayCommand CommandLoadout => ToggleCommand;
    public string? WarningText => IsLocked ? RequirementText : null;
    public bool HasWarning => IsLocked;

    [RelayCommand]
    private void Toggle() => toggle(this);
}
