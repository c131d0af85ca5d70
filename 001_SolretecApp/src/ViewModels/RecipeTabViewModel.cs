namespace Solretec.App.ViewModels;

/// <summary>
/// One tab of a skill page: its title and its cards. The views name them differently (Name/Header/Cat/Title,
/// Recipes/Entries/RuneGroups/AvailableActivityViewModels), hence the aliases; the named subclasses exist because
/// the views pick their content templates by type.
/// </summary>
public abstract class RecipeTabViewModel(string title, IReadOnlyList<ActivityCardViewModel> cards)
{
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

public abstract class CookingTabViewModelBase(string title, IReadOnlyList<ActivityCardViewModel> cards) : RecipeTabViewModel(title, cards);

public sealed class CookingFishTabViewModel(string title, IReadOnlyList<ActivityCardViewModel> cards) : CookingTabViewModelBase(title, cards);

public sealed class CookingMeatTabViewModel(string title, IReadOnlyList<ActivityCardViewModel> cards) : CookingTabViewModelBase(title, cards);

public abstract class SmithingTabViewModelBase(string title, IReadOnlyList<ActivityCardViewModel> cards) : RecipeTabViewModel(title, cards);

public sealed class SmeltingTabViewModel(string title, IReadOnlyList<ActivityCardViewModel> cards) : SmithingTabViewModelBase(title, cards);

public sealed class SmithingMetalTabViewModel(string title, IReadOnlyList<ActivityCardViewModel> cards) : SmithingTabViewModelBase(title, cards);
