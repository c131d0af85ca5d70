/*
 * Holds each tab's title and cards for the skill pages, and the concrete subclasses differ only in
 * type. Crafting and Tailoring tabs keep their cards in titled CraftingGroupViewModel groups and
 * pass the flattened list to the base, so Cards still lists every card.
 */
using Avalonia.Media;
using Avalonia.Media.Immutable;

namespace Solretec.App.ViewModels;

/// <summary>
/// One tab of a skill page: its title and its cards. The views name them differently (Name/Header/Cat/Title,
/// Recipes/Entries/RuneGroups/AvailableActivityViewModels), hence the aliases; the named subclasses exist because
/// the views pick their content templates by type.
/// </summary>
public abstract class RecipeTabViewModel(string title, IReadOnlyList<ActivityCardViewModel> cards)
{
    /// <summary>
    /// Every alias below reads this one value, so they always agree.
    /// </summary>
    public string Title { get; } = title;
    public string Name => Title;
    public string Header => Title;
    public string Cat => Title;

    public IReadOnlyList<ActivityCardViewModel> Cards { get; } = cards;
    public IReadOnlyList<ActivityCardViewModel> Recipes => Cards;
    public IReadOnlyList<ActivityCardViewModel> Entries => Cards;
    public IReadOnlyList<ActivityCardViewModel> RuneGroups => Cards;
    public IReadOnlyList<ActivityCardViewModel> AvailableActivityViewModels => Cards;
}

/// <summary>
/// Groups the two cooking tab types under one base type.
/// </summary>
public abstract class CookingTabViewModelBase(string title, IReadOnlyList<ActivityCardViewModel> cards) : RecipeTabViewModel(title, cards);

public sealed class CookingFishTabViewModel(string title, IReadOnlyList<ActivityCardViewModel> cards) : CookingTabViewModelBase(title, cards);

public sealed class CookingMeatTabViewModel(string title, IReadOnlyList<ActivityCardViewModel> cards) : CookingTabViewModelBase(title, cards);

/// <summary>
/// Groups the smelting and metal smithing tab types under one base type.
/// </summary>
public abstract class SmithingTabViewModelBase(string title, IReadOnlyList<ActivityCardViewModel> cards) : RecipeTabViewModel(title, cards);

public sealed class SmeltingTabViewModel(string title, IReadOnlyList<ActivityCardViewModel> cards) : SmithingTabViewModelBase(title, cards);

public sealed class SmithingMetalTabViewModel(string title, IReadOnlyList<ActivityCardViewModel> cards) : SmithingTabViewModelBase(title, cards);

/// <summary>
/// Fletching has a single tab type under its own base.
/// </summary>
public abstract class FletchingTabViewModelBase(string title, IReadOnlyList<ActivityCardViewModel> cards) : RecipeTabViewModel(title, cards);

public sealed class FletchingTabViewModel(string title, IReadOnlyList<ActivityCardViewModel> cards) : FletchingTabViewModelBase(title, cards);

/// <summary>
/// Runecrafting and Alchemy tabs derive straight from the base, with no group type.
/// </summary>
public sealed class RunecraftingTabViewModel(string title, IReadOnlyList<ActivityCardViewModel> cards) : RecipeTabViewModel(title, cards);

public sealed class AlchemyTabViewModel(string title, IReadOnlyList<ActivityCardViewModel> cards) : RecipeTabViewModel(title, cards);

/// <summary>A Crafting or Tailoring tab: its cards in titled groups.</summary>
public sealed class CraftingTabViewModel(string title, IReadOnlyList<CraftingGroupViewModel> groups)
    : RecipeTabViewModel(title, [.. groups.SelectMany(g => g.Recipes)])
{
    /// <summary>
    /// Kept alongside the flattened Cards, which list the groups' recipes in group order.
    /// </summary>
    public IReadOnlyList<CraftingGroupViewModel> Groups { get; } = groups;
}

/// <summary>A titled group of cards; CraftingView and TailoringView name its members differently.</summary>
public sealed class CraftingGroupViewModel(string title, IReadOnlyList<ActivityCardViewModel> recipes)
{
    /// <summary>
    /// One brush instance is shared by every group, and both RegionBrush and HeaderBackground
    /// return it.
    /// </summary>
    private static readonly IBrush Region = new ImmutableSolidColorBrush(0xFF221E26);
    private static readonly IBrush Accent = new ImmutableSolidColorBrush(0xFFED93B1);

    public string Title { get; } = title;
    public string Name => Title;
    /// <summary>
    /// A group with an empty title has no header and reports IsFilterable as false.
    /// </summary>
    public bool HasTitle => Title.Length > 0;
    public bool IsFilterable => HasTitle;
    public IBrush RegionBrush => Region;
    public IBrush HeaderBackground => Region;
    public IBrush AccentBrush => Accent;
    public IReadOnlyList<ActivityCardViewModel> Recipes { get; } = recipes;
    public IReadOnlyList<ActivityCardViewModel> Activities => Recipes;
}
