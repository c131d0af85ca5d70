using Avalonia.Media.Imaging;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Content.Models;

namespace Solretec.App.ViewModels;

/// <summary>One prayer on the Prayer page: a click turns it on or off (PrayerService).</summary>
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
    [ObservableProperty] private bool _isLocked;

    [RelayCommand]
    private void Toggle() => toggle(this);
}
