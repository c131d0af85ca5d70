using Avalonia.Media;
using CommunityToolkit.Mvvm.Input;

namespace Solretec.App.ViewModels;

/// <summary>A loot stack waiting in the combat overflow (Player.CombatOverflow); Claim moves it into the bag if it fits.</summary>
public sealed partial class CombatOverflowItemViewModel(GameService game, string itemId, int amount, Action claimed)
{
    public string Name { get; } = game.ItemDefinitions.GetById(itemId)?.DisplayName ?? itemId;
    public string CountText { get; } = $"{amount:N0}×";
    public IImage? ImageIcon => null;
    public bool HasImage => ImageIcon is not null;
    public bool HasNoImage => !HasImage;

    // The Combat page's loot chip (CombatView.BuildLootChip) reads the same stack under these names.
    public IImage? Icon => ImageIcon;
    public bool HasIcon => HasImage;
    public bool HasNoIcon => HasNoImage;
    public string QuantityText => CountText;
    public IRelayCommand MoveToInventoryCommand => ClaimCommand;

    [RelayCommand]
    private void Claim()
    {
        game.Inventory.ClaimOverflowItem(game.Player, itemId);
        claimed();
    }
}
