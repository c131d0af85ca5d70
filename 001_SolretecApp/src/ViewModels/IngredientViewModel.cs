using Avalonia.Media;

namespace Solretec.App.ViewModels;

/// <summary>One input of a recipe or a spell's rune cost; <see cref="EntryId"/> is the item it links to.</summary>
public sealed class IngredientViewModel(string entryId, string name, string description, bool hasNext)
{
    public string EntryId { get; } = entryId;
    public string Name { get; } = name;
    public string Description { get; } = description;
    public IImage? Icon => null;
    public bool HasNext { get; } = hasNext;
}
