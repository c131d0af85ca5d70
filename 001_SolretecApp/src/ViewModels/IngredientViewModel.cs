using Avalonia.Media;

namespace Solretec.App.ViewModels;

/// <summary>One input of a recipe card: the item with the amount needed and owned; its icon stays null (no art).</summary>
public sealed class IngredientViewModel(string name, string description)
{
    public string Name { get; } = name;
    public string Description { get; } = description;
    public IImage? Icon => null;
    public bool HasIcon => Icon is not null;
}
