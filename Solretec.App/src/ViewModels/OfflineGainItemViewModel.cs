using Avalonia.Media.Imaging;

namespace Solretec.App.ViewModels;

/// <summary>
/// Items gained, on the offline summary (Icon, HasItemIcon, ShowIconFallback, Name, GainLabel) and on the
/// dungeon-complete page (IconBitmap, HasIcon, HasNoIcon, DisplayName, Quantity). The content has no item art,
/// so the icon is null and the views show their fallback.
/// </summary>
public sealed class OfflineGainItemViewModel(string name, long quantity, Bitmap? icon = null)
{
    public string Name { get; } = name;
    public string DisplayName => Name;
    public long Quantity { get; } = quantity;
    public string GainLabel => $"+{Quantity:N0}";
    public Bitmap? Icon { get; } = icon;
    public Bitmap? IconBitmap => Icon;
    public bool HasItemIcon => Icon is not null;
    public bool HasIcon => HasItemIcon;
    public bool ShowIconFallback => !HasItemIcon;
    public bool HasNoIcon => ShowIconFallback;
}
