using System.Windows.Input;
using Avalonia.Media;

namespace Solretec.App.ViewModels;

/// <summary>
/// One input of a recipe card: the item with the amount needed and owned; its icon stays null (no art). A tiered
/// ingredient (Fletching) picks its next tier with <see cref="NextTierCommand"/>.
/// </summary>
public sealed class IngredientViewModel(string name, string description, ICommand? nextTierCommand = null)
{
    public string Name { get; } = name;
    public string Description { get; } = description;
    public IImage? Icon => null;
    public bool HasIcon => Icon is not null;
    public ICommand? NextTierCommand { get; } = nextTierCommand;
    public bool HasTiers => NextTierCommand is not null;
}
