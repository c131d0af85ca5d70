namespace Solretec.Core.PlayerModel;

public sealed class AutoPotionState
{
    public bool Enabled { get; set; }
    public List<string> SelectedItemIds { get; set; } = new();
    /// <summary>Potions already reported out of stock, so each shortage is reported once.</summary>
    public HashSet<string> OutOfStockNotifiedItemIds { get; set; } = new();
}
