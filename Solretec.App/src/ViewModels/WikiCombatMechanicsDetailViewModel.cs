/*
 * Holds one mechanics article for display: its title and the key-number sections passed in. The
 * wiki's Article switch builds one for each of the combat-mechanics, auto-eat and XP-curve panes.
 */
namespace Solretec.App.ViewModels;

/// <summary>The combat-mechanics, auto-eat and XP-curve articles.</summary>
public sealed class WikiCombatMechanicsDetailViewModel(string title, IReadOnlyList<WikiKeyNumberSectionViewModel> keyNumberSections)
{
    public string Title { get; } = title;
    public IReadOnlyList<WikiMechanicsBlockViewModel> MechanicsBlocks { get; } = [];
    public IReadOnlyList<WikiKeyNumberSectionViewModel> KeyNumberSections { get; } = keyNumberSections;
}
