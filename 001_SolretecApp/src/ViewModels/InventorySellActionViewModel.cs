namespace Solretec.App.ViewModels;

/// <summary>A sell button of the chosen stack; <see cref="Drop"/> is the amount it sells.</summary>
public sealed class InventorySellActionViewModel(string sellLabel, bool canSell, int drop)
{
    public string SellLabel { get; } = sellLabel;
    public bool CanSell { get; } = canSell;
    public int Drop { get; } = drop;
}
