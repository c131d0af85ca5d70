namespace Solretec.App.ViewModels;

/// <summary>A label/value line of the Inventory page's details and hover card.</summary>
public sealed class InventoryDetailRowViewModel(string label, string value)
{
    public string Label { get; } = label;
    public string Value { get; } = value;
}
