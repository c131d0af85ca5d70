namespace Solretec.App.ViewModels;

/// <summary>A sell button of the chosen stack; <see cref="Amount"/> is the amount it sells.</summary>
public sealed class InventorySellActionViewModel(string sellLabel, bool canSell, int amount)
{
    public string SellLabel { get; } = sellLabel;
    public bool CanSell { get; } = canSell;
    public int Amount { get; } = amount;
}
