namespace Solretec.App.ViewModels;

/// <summary>One drop of a loot table: the Hunting cards bind <see cref="Chance"/>, the Dungeons cards <see cref="ChanceText"/>.</summary>
public sealed class DropEntryViewModel(string name, string chance)
{
    public string Name { get; } = name;
    public string Chance { get; } = chance;
    public string ChanceText => Chance;
}
