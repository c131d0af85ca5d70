using System.Collections.ObjectModel;
using System.Windows.Input;
using Solretec.Core.Content;

namespace Solretec.App.ViewModels;

/// <summary>
/// The Farming page: the skill header, and a card for each herb the Farming level allows. Patches grow in the
/// background, whatever else the player does.
/// </summary>
public sealed class FarmingViewModel : SkillPageViewModel
{
    public FarmingViewModel(GameService game, Action<string>? openSkillTree = null) : base(game, "farming", openSkillTree)
    {
        Alias(nameof(HasSkillTree), nameof(TreeOn));
        Alias(nameof(HasUnspentTreePoints), nameof(HasTreeStock));
        Alias(nameof(UnspentTreePoints), nameof(TreeStock));
        Alias(nameof(CapeLine), nameof(CapeBonus));
        Refresh(Now);
    }

    public bool TreeOn => HasSkillTree;
    public ICommand OpenTree => OpenSkillTreeCommand;
    public bool HasTreeStock => HasUnspentTreePoints;
    public int TreeStock => UnspentTreePoints;
    public StatusLineViewModel CapeBonus => CapeLine;
    public StatusLineViewModel TreeBonus { get; private set; } = StatusLineViewModel.None;

    public ObservableCollection<FarmingHerbCardViewModel> HerbCards { get; } = [];

    protected override void OnRefresh(DateTime now)
    {
        // A card for each herb the level allows; a new level adds its herbs.
        foreach (var herb in ContentDatabase.FarmingHerbs.Where(h => h.RequiredLevel <= Level && HerbCards.All(c => c.Definition != h)))
            HerbCards.Add(new FarmingHerbCardViewModel(Game, herb, () => Refresh(Now)));
        foreach (var card in HerbCards)
            card.Refresh(now);

        var tree = Game.SkillTree.GetProductionBonus(Player, SkillId);
        TreeBonus = tree.SpeedBonus > 0 || tree.OutputChanceBonus > 0
            ? new($"🌳 Tree: +{tree.SpeedBonus:P0} speed, +{tree.OutputChanceBonus:P0} yield chance", true)
            : StatusLineViewModel.None;
        OnPropertyChanged(nameof(TreeBonus));
    }
}
