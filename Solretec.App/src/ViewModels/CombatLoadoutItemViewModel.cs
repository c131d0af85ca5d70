using Avalonia.Media;
using CommunityToolkit.Mvvm.Input;

namespace Solretec.App.ViewModels;

/// <summary>
/// One food or potion in the Combat page's loadout (CombatView.BuildLoadoutItemRow): ★ puts a food in the auto-eat
/// list it is shown for, ⬥ a potion in the auto-potion list, and a second click takes it out. The active preset's
/// eat-order rows (BuildAutoEatStyleRow) read the same item as Name, IsFavorite and ToggleFavoriteCommand.
/// </summary>
public sealed partial class CombatLoadoutItemViewModel(
    string itemId, string displayName, bool canAutoEat, bool canAutoPotion, List<string> eatList, List<string> potionList, Action changed)
{
    public string DisplayName { get; } = displayName;
    public string Name => DisplayName;
    public IImage? Icon => null;
    public bool HasIcon => Icon is not null;
    public bool HasNoIcon => !HasIcon;
    public bool CanAutoEat { get; } = canAutoEat;
    public bool CanAutoPotion { get; } = canAutoPotion;
    public bool IsAutoEat => eatList.Contains(itemId);
    public bool IsAutoPotion => potionList.Contains(itemId);
    public bool CanFavorite => CanAutoEat;
    public bool IsFavorite => IsAutoEat;
    public IRelayCommand ToggleFavoriteCommand => ToggleAutoEatCommand;

    [RelayCommand]
    private void ToggleAutoEat() => Toggle(eatList);

    [RelayCommand]
    private void ToggleAutoPotion() => Toggle(potionList);

    private void Toggle(List<string> list)
    {
        if (!list.Remove(itemId)) list.Add(itemId);
        changed();
    }
}
