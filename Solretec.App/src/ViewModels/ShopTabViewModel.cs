namespace Solretec.App.ViewModels;

/// <summary>One Shop tab: a shop category and its cards.</summary>
public sealed class ShopTabViewModel(string displayName, IReadOnlyList<ShopItemCardViewModel> items)
{
    public string DisplayName { get; } = displayName;
    public IReadOnlyList<ShopItemCardViewModel> Items { get; } = items;
}
