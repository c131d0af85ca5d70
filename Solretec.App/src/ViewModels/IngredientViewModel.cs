using System.Windows.Input;
using Avalonia.Media;

namespace Solretec.App.ViewModels;

/// <summary>
/// One input of a recipe card or of a wiki entry (a recipe's input or a spell's rune cost): the item with the amount
/// needed and owned; its icon stays null (no art). A tiered ingredient (Fletching) picks its next tier with
/// <see cref="NextTierCommand"/>; in the wiki, <see cref="EntryId"/> is the item it links to.
/// </summary>
public sealed class IngredientViewModel(string name, string description, ICommand? nextTierCommand = null)
{
    public IngredientViewModel(string entryId, string name, string description, bool hasNext) : this(name, description)
    {
        EntryId = entryId;
        HasNext = hasNext;
    }

    public string EntryId { get; } = "";
    public string Name { get; } = name;
    public string Description { get; } = description;
    public IImage? Icon => null;
    public bool HasIcon => Icon is not null;
    public bool HasNext { get; }
    public ICommand? NextTierCommand { get; } = nextTierCommand;
    public bool HasTiers => NextTierCommand is not null;
}
