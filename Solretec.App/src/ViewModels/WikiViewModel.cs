/*
 * Runs the in-game wiki. The constructor turns every content table into gallery tiles once, groups
 * them into three nav groups and opens the first group. Choosing a subcategory or typing a query
 * refills GroupedItems and shows the gallery or an article. Open resolves any target (a tile,
 * link, definition, row or item id) to one pane and its content, pushing the previous page onto a
 * back history. Show is the only place the pane changes, and it raises every pane-dependent
 * property at once. Article pages are rebuilt on each visit and read the live player where they
 * need it.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Activities;
using Solretec.Core.Combat;
using Solretec.Core.Content;
using Solretec.Core.Content.Models;
using Solretec.Core.PlayerModel;
using Solretec.Core.Services;
using Solretec.Core.Skills;

namespace Solretec.App.ViewModels;

/// <summary>The wiki's panes: the gallery and the detail page shown instead of it. One shows at a time.</summary>
public enum WikiPane { Gallery, ThievingTarget, Area, Slayer, CombatMechanics, AutoEat, XpCurve, Companions, Hunting, Magic, Spell, Enemy, BurnSkill, Item }

/// <summary>
/// The wiki page: nav groups and subcategories, a gallery of entries (filtered by <see cref="Query"/>) and one detail
/// pane at a time, with a back history. Every page reads <see cref="ContentDatabase"/> and the Core's rules.
/// </summary>
public sealed partial class WikiViewModel : ViewModelBase
{
    /// <summary>
    /// Lists every property that depends on _pane, _content or _history, plus the breadcrumb. Show
    /// raises all of them after each change, so a new pane property must be listed here or the view
    /// will not refresh it.
    /// </summary>
    private static readonly string[] PaneProperties =
    [
        nameof(ShowGallery), nameof(ShowDetail), nameof(ShowEnemyDetail), nameof(ShowSpellDetail),
        nameof(ShowCombatAreaDetail), nameof(ShowThievingTargetDetail), nameof(CanGoBack), nameof(CanGoBackContent),
        nameof(IsThievingTargetDetailsContent), nameof(ThievingTargetDetailContent), nameof(IsAreaDetailsContent), nameof(AreaDetailContent),
        nameof(IsSlayerDetailsContent), nameof(SlayerDetailContent), nameof(IsCombatMechanicsDetailsContent), nameof(CombatMechanicsDetailContent),
        nameof(IsAutoEatDetailsContent), nameof(AutoEatDetailContent), nameof(IsXpCurveDetailsContent), nameof(XpCurveDetailContent),
        nameof(IsCompanionsDetailsContent), nameof(CompanionsDetailContent), nameof(IsHuntingDetailsContent), nameof(HuntingDetailContent),
        nameof(IsMagicDetailsContent), nameof(MagicDetailContent), nameof(IsSpellDetailsContent), nameof(SpellDetailContent),
        nameof(IsEnemyDetailsContent), nameof(EnemyDetailContent), nameof(IsBurnSkillDetailsContent), nameof(BurnSkillDetailContent),
        nameof(IsItemDetailsContent), nameof(ItemDetailContent), nameof(BreadcrumbText),
    ];

    /// <summary>
    /// A single shared repository serves the static formatting helpers, which look up item names
    /// and tooltips by id.
    /// </summary>
    private static readonly ItemDefinitionRepository ItemDefs = new();

    /// <summary>
    /// Supplies enemy definitions for area and hunting pages, and the live player for the
    /// companions article.
    /// </summary>
    private readonly GameService _game;
    /// <summary>
    /// Each entry is the pane and content shown before a pushing Show. A new subcategory, any query
    /// change and the gallery exit all clear it.
    /// </summary>
    private readonly Stack<(WikiPane Pane, object? Content)> _history = new();
    /// <summary>
    /// Holds every tile of every category. The search filters it, and Open looks item ids up in it.
    /// </summary>
    private readonly IReadOnlyList<WikiItemViewModel> _allEntries;
    /// <summary>
    /// Together with _content this is the current page, and only Show changes either of them.
    /// </summary>
    private WikiPane _pane;
    private object? _content;

    public WikiViewModel(GameService game)
    {
        _game = game;
        var activities = new ActivityDefinitionRepository().All;
        // The item tiles do all their content lookups here, once, when the wiki is built.
        var items = ContentDatabase.Items.Select(i => new WikiItemViewModel(i, activities)).ToList();
        // Enemies, areas and spells have no rarity of their own and use Common for their accent;
        // thieving targets keep their own rarity.
        var enemies = ContentDatabase.Enemies.Select(e => new WikiItemViewModel(e.DisplayName, Rarity.Common, e)).ToList();
        var areas = ContentDatabase.Areas.Select(a => new WikiItemViewModel(a.DisplayName, Rarity.Common, a)).ToList();
        var targets = ContentDatabase.ThievingTargets.Select(t => new WikiItemViewModel(t.DisplayName, t.Rarity, t)).ToList();
        var spells = ContentDatabase.Spells.Select(s => new WikiItemViewModel(s.DisplayName ?? s.Id, Rarity.Common, s)).ToList();
        // Search results keep this order: items, enemies, areas, thieving targets, then spells.
        _allEntries = [.. items, .. enemies, .. areas, .. targets, .. spells];

        // Selecting a group opens its first subcategory, so every group needs at least one. After
        // "All items", the Items group adds one gallery per item category, named after the
        // category.
        NavigationGroups =
        [
            new("Items",
            [
                new("All items", WikiPane.Gallery, items),
                .. items.GroupBy(i => ((ItemDef)i.Target).Category).Select(g => new WikiNavSubcategoryViewModel(g.Key.ToString(), WikiPane.Gallery, g.ToList())),
            ]),
            new("Combat",
            [
                new("Areas", WikiPane.Gallery, areas),
                new("Enemies", WikiPane.Gallery, enemies),
                new("Slayer", WikiPane.Slayer),
                new("Combat mechanics", WikiPane.CombatMechanics),
                new("Auto-eat", WikiPane.AutoEat),
                new("XP curve", WikiPane.XpCurve),
                new("Magic", WikiPane.Magic),
                new("Spells", WikiPane.Gallery, spells),
            ]),
            new("Skills",
            [
                new("Thieving", WikiPane.Gallery, targets),
                new("Hunting", WikiPane.Hunting),
                new("Companions", WikiPane.Companions),
                new("Firemaking", WikiPane.BurnSkill),
            ]),
        ];
        // Sets the first group and its first subcategory. That subcategory's change handler fills
        // the gallery, so the page opens on All items.
        SelectGroup(NavigationGroups[0]);
    }

    // ---- Shell -----------------------------------------------------------------------------------------------

    public IReadOnlyList<WikiNavGroupViewModel> NavigationGroups { get; }
    [ObservableProperty] private WikiNavGroupViewModel? _selectedGroup;
    [ObservableProperty] private WikiNavSubcategoryViewModel? _selectedSubcategory;
    /// <summary>
    /// Changing the query also raises IsBrowsingContent. OnQueryChanged then swaps the gallery
    /// between search results and the selected subcategory.
    /// </summary>
    [ObservableProperty] [NotifyPropertyChangedFor(nameof(IsBrowsingContent))] private string _query = "";
    public ObservableCollection<WikiItemViewModel> GroupedItems { get; } = [];

    /// <summary>The subcategory list shows while browsing; a search lists entries from every category instead.</summary>
    public bool IsBrowsingContent => string.IsNullOrEmpty(Query);

    /// <summary>Nothing opens the wiki from another page yet, so there is no page to return to.</summary>
    public bool HasReturnNavigation => false;

    public string BackLabel => "← Back";
    public string GoBackContentLabel => BackLabel;
    /// <summary>
    /// Joins the group and subcategory names, for example "Items › All items".
    /// </summary>
    public string BreadcrumbText => $"{SelectedGroup?.Name} › {SelectedSubcategory?.Name}";
    /// <summary>
    /// Back is possible only after a pushing Show, that is, after opening an entry from the gallery
    /// or from another page.
    /// </summary>
    public bool CanGoBack => _history.Count > 0;
    public bool CanGoBackContent => CanGoBack;

    /// <summary>
    /// These aliases each return one of the three generated commands GoBack, ExitDetailToGallery
    /// and Open.
    /// </summary>
    public IRelayCommand BackCommand => GoBackCommand;
    public IRelayCommand GoBackContentCommand => GoBackCommand;
    public IRelayCommand BreadcrumbCommand => ExitDetailToGalleryCommand;
    public IRelayCommand BackToGalleryCommand => ExitDetailToGalleryCommand;
    public IRelayCommand<object?> OpenPageCommand => OpenCommand;
    public IRelayCommand<object?> OpenEntryCommand => OpenCommand;
    public IRelayCommand<object?> NavigateCommand => OpenCommand;

    // ---- Panes -----------------------------------------------------------------------------------------------

    public bool ShowGallery => _pane == WikiPane.Gallery;
    /// <summary>
    /// The item page and every article except areas, spells, enemies and thieving targets share one
    /// detail area. Those four panes each have their own flag.
    /// </summary>
    public bool ShowDetail => _pane is WikiPane.Item or WikiPane.Slayer or WikiPane.CombatMechanics or WikiPane.AutoEat or WikiPane.XpCurve
        or WikiPane.Companions or WikiPane.Hunting or WikiPane.Magic or WikiPane.BurnSkill;
    public bool ShowEnemyDetail => _pane == WikiPane.Enemy;
    public bool ShowSpellDetail => _pane == WikiPane.Spell;
    public bool ShowCombatAreaDetail => _pane == WikiPane.Area;
    public bool ShowThievingTargetDetail => _pane == WikiPane.ThievingTarget;

    public bool IsThievingTargetDetailsContent => _pane == WikiPane.ThievingTarget;
    public WikiThievingTargetDetailViewModel? ThievingTargetDetailContent => Content<WikiThievingTargetDetailViewModel>(WikiPane.ThievingTarget);
    public bool IsAreaDetailsContent => _pane == WikiPane.Area;
    public WikiAreaDetailViewModel? AreaDetailContent => Content<WikiAreaDetailViewModel>(WikiPane.Area);
    public bool IsSlayerDetailsContent => _pane == WikiPane.Slayer;
    public WikiSlayerDetailViewModel? SlayerDetailContent => Content<WikiSlayerDetailViewModel>(WikiPane.Slayer);
    public bool IsCombatMechanicsDetailsContent => _pane == WikiPane.CombatMechanics;
    public WikiCombatMechanicsDetailViewModel? CombatMechanicsDetailContent => Content<WikiCombatMechanicsDetailViewModel>(WikiPane.CombatMechanics);
    public bool IsAutoEatDetailsContent => _pane == WikiPane.AutoEat;
    public WikiCombatMechanicsDetailViewModel? AutoEatDetailContent => Content<WikiCombatMechanicsDetailViewModel>(WikiPane.AutoEat);
    public bool IsXpCurveDetailsContent => _pane == WikiPane.XpCurve;
    public WikiCombatMechanicsDetailViewModel? XpCurveDetailContent => Content<WikiCombatMechanicsDetailViewModel>(WikiPane.XpCurve);
    public bool IsCompanionsDetailsContent => _pane == WikiPane.Companions;
    public WikiCompanionsDetailViewModel? CompanionsDetailContent => Content<WikiCompanionsDetailViewModel>(WikiPane.Companions);
    public bool IsHuntingDetailsContent => _pane == WikiPane.Hunting;
    public WikiHuntingDetailViewModel? HuntingDetailContent => Content<WikiHuntingDetailViewModel>(WikiPane.Hunting);
    public bool IsMagicDetailsContent => _pane == WikiPane.Magic;
    public WikiMagicDetailViewModel? MagicDetailContent => Content<WikiMagicDetailViewModel>(WikiPane.Magic);
    public bool IsSpellDetailsContent => _pane == WikiPane.Spell;
    public WikiSpellViewModel? SpellDetailContent => Content<WikiSpellViewModel>(WikiPane.Spell);
    public bool IsEnemyDetailsContent => _pane == WikiPane.Enemy;
    public WikiEnemyViewModel? EnemyDetailContent => Content<WikiEnemyViewModel>(WikiPane.Enemy);
    public bool IsBurnSkillDetailsContent => _pane == WikiPane.BurnSkill;
    public WikiBurnSkillDetailViewModel? BurnSkillDetailContent => Content<WikiBurnSkillDetailViewModel>(WikiPane.BurnSkill);
    public bool IsItemDetailsContent => _pane == WikiPane.Item;
    public WikiItemViewModel? ItemDetailContent => Content<WikiItemViewModel>(WikiPane.Item);

    /// <summary>
    /// Returns the content only while its own pane is current. This matters because
    /// CombatMechanics, AutoEat and XpCurve share one content type, and without the pane check all
    /// three properties would return the same article.
    /// </summary>
    private T? Content<T>(WikiPane pane) where T : class => _pane == pane ? _content as T : null;

    // ---- Navigation ------------------------------------------------------------------------------------------

    [RelayCommand]
    private void SelectGroup(WikiNavGroupViewModel? group)
    {
        // A null group from the view is ignored.
        if (group is null) return;
        SelectedGroup = group;
        // Selecting a group always resets it to its first subcategory.
        SelectedSubcategory = group.Subcategories[0];
    }

    partial void OnSelectedSubcategoryChanged(WikiNavSubcategoryViewModel? value)
    {
        // Raised first, so the breadcrumb updates even when the subcategory becomes null.
        OnPropertyChanged(nameof(BreadcrumbText));
        if (value is null) return;
        _history.Clear();
        // Clearing an active query goes through OnQueryChanged, which shows the subcategory
        // itself. Either way, ShowSubcategory runs exactly once.
        if (Query.Length > 0) Query = "";
        else ShowSubcategory();
    }

    partial void OnQueryChanged(string value)
    {
        // Any query change drops the back history, because the list beneath the detail pages is
        // replaced.
        _history.Clear();
        if (string.IsNullOrEmpty(value))
        {
            ShowSubcategory();
            return;
        }
        // Matches the trimmed query as a case-insensitive substring of tile titles from every
        // category, so " bat " matches "Giant bat". A query made only of spaces matches every
        // tile.
        Fill(_allEntries.Where(e => e.DisplayTitle.Contains(value.Trim(), StringComparison.OrdinalIgnoreCase)));
        // The results replace the gallery without adding a history entry.
        Show(WikiPane.Gallery, null, push: false);
    }

    [RelayCommand]
    private void Clear() => Query = "";

    /// <summary>Opens an entry: a gallery tile, a link, a spell or enemy row, a Core definition or an item id.</summary>
    [RelayCommand]
    private void Open(object? target)
    {
        // The order of the cases matters: an item tile must match before the general tile case.
        // Otherwise it would recurse into its ItemDef target and come back through the id lookup.
        // Tiles, links, item definitions and ids are unwrapped by recursive calls until a case
        // shows a pane. Anything else, including null, does nothing.
        switch (target)
        {
            // The item page is the tile itself, so no new view model is created.
            case WikiItemViewModel { Target: ItemDef } item: Show(WikiPane.Item, item); break;
            case WikiItemViewModel tile: Open(tile.Target); break;
            case WikiLinkViewModel link: Open(link.Target); break;
            // An id with no matching item tile resolves to null and opens nothing.
            case string id: Open(_allEntries.FirstOrDefault(e => e.Target is ItemDef d && d.Id == id)); break;
            case ItemDef def: Open(def.Id); break;
            // Enemy, thieving-target and spell definitions get a fresh page view model. Rows that
            // are already wrapped are shown as they are.
            case EnemyDef def: Show(WikiPane.Enemy, new WikiEnemyViewModel(def)); break;
            case WikiEnemyViewModel enemy: Show(WikiPane.Enemy, enemy); break;
            // Area pages are built by Area, which resolves the spawn table through the game's
            // enemy definitions and skips ids it cannot find.
            case AreaDef def: Show(WikiPane.Area, Area(def)); break;
            case ThievingTargetDef def: Show(WikiPane.ThievingTarget, new WikiThievingTargetDetailViewModel(def)); break;
            case SpellDef def: Show(WikiPane.Spell, new WikiSpellViewModel(def)); break;
            case WikiSpellViewModel spell: Show(WikiPane.Spell, spell); break;
        }
    }

    [RelayCommand]
    private void GoBack()
    {
        // Restores the previous page without pushing, so stepping back never grows the history.
        // With an empty history it falls back to the gallery exit.
        if (_history.TryPop(out var previous)) Show(previous.Pane, previous.Content, push: false);
        else ExitDetailToGallery();
    }

    [RelayCommand]
    private void ExitDetailToGallery()
    {
        _history.Clear();
        // With a query active, GroupedItems still holds the search results, so showing Gallery
        // returns to them. An article subcategory is rebuilt instead.
        if (Query.Length > 0 || SelectedSubcategory?.Kind == WikiPane.Gallery) Show(WikiPane.Gallery, null, push: false);
        else ShowSubcategory();
    }

    /// <summary>From an enemy to the first area that spawns it.</summary>
    [RelayCommand]
    private void BackToAreaDetail()
    {
        // Takes the first area, in content order, whose spawn table holds the shown enemy. With no
        // enemy page open, or no such area, it exits to the gallery.
        var area = EnemyDetailContent is { } enemy ? ContentDatabase.Areas.FirstOrDefault(a => a.SpawnTable.Any(s => s.MobId == enemy.Def.Id)) : null;
        if (area is null) ExitDetailToGallery();
        else Show(WikiPane.Area, Area(area), push: false);
    }

    /// <summary>
    /// Rebuilds the magic article and shows it in place of the spell page, without adding a history
    /// entry.
    /// </summary>
    [RelayCommand]
    private void BackToMagicDetail() => Show(WikiPane.Magic, Article(WikiPane.Magic, "Magic"), push: false);

    private void ShowSubcategory()
    {
        // Nothing is shown until a subcategory is selected.
        if (SelectedSubcategory is not { } sub) return;
        if (sub.Kind == WikiPane.Gallery)
        {
            Fill(sub.Entries);
            Show(WikiPane.Gallery, null, push: false);
        }
        else
        {
            // Clears the list so no tiles from an earlier gallery remain behind the article.
            Fill([]);
            // Articles are rebuilt on each visit, so the companion levels match the player at that
            // moment.
            Show(sub.Kind, Article(sub.Kind, sub.Name), push: false);
        }
    }

    private void Fill(IEnumerable<WikiItemViewModel> entries)
    {
        GroupedItems.Clear();
        foreach (var e in entries) GroupedItems.Add(e);
    }

    /// <summary>
    /// Pushing is the default: opening from a page records the page being left, so GoBack can
    /// return to it. Calls that reset navigation pass false instead.
    /// </summary>
    private void Show(WikiPane pane, object? content, bool push = true)
    {
        if (push) _history.Push((_pane, _content));
        _pane = pane;
        _content = content;
        // Raises every listed property, not only the ones that changed, so old and new panes both
        // update their visibility and content.
        foreach (var name in PaneProperties) OnPropertyChanged(name);
    }

    // ---- Page contents ---------------------------------------------------------------------------------------

    private WikiAreaDetailViewModel Area(AreaDef area) => new(area,
        [.. area.SpawnTable.Select(s => _game.EnemyDefinitions.GetById(s.MobId)).OfType<EnemyDef>().Select(e => new WikiEnemyViewModel(e))]);

    /// <summary>
    /// Builds the content of an article pane. Any kind not listed explicitly, BurnSkill included,
    /// falls through to the firemaking article.
    /// </summary>
    private object Article(WikiPane kind, string title)
    {
        // Only the XP-curve branch reads this table.
        var xpTable = new XpTableRepository();
        return kind switch
        {
            WikiPane.Slayer => new WikiSlayerDetailViewModel(title,
                [.. ContentDatabase.Enemies.Where(e => e.SlayerLevelRequired > 0).Select(e => new WikiSlayerMonsterRowViewModel(e.DisplayName, e.SlayerLevelRequired, e.CombatLevel))]),
            WikiPane.CombatMechanics => new WikiCombatMechanicsDetailViewModel(title,
            [
                new("Combat triangle",
                [
                    .. Enum.GetValues<CombatStyleGroup>().Select(s => Key(s.ToString(),
                        $"beats {CombatTriangleRules.Counters(s)} (×{CombatTriangleRules.AdvantageMultiplier} hit chance), countered by {CombatTriangleRules.CounteredBy(s)} (×{CombatTriangleRules.DisadvantageMultiplier})")),
                ]),
            ]),
            WikiPane.AutoEat => new WikiCombatMechanicsDetailViewModel(title,
            [
                new("Tiers", [.. ContentDatabase.AutoEatTiers.Select(t => Key(ItemDefs.GetById(t.ItemId)?.DisplayName ?? t.ItemId, $"Tier {t.Tier}: {t.Price:N0} gold"))]),
            ]),
            WikiPane.XpCurve => new WikiCombatMechanicsDetailViewModel(title,
            [
                new("Total XP by level",
                [
                    .. new[] { 2, 10, 25, 50, 75, 100, 120, 150, XpTableRepository.MaxLevel }
                        .Select(l => Key($"Level {l}", xpTable.GetRequiredXp("", l).ToString("N0"))),
                ]),
            ]),
            WikiPane.Companions => new WikiCompanionsDetailViewModel(title,
                [.. CompanionService.Tiers.Select(t => new WikiCompanionTierRowViewModel(t.TierPrefix, $"Level {t.MinLevel}+", $"+{t.XpBonus:0%} XP"))],
                [
                    .. ContentDatabase.Companions.Select(c =>
                    {
                        // Gets the current player's companion level for this skill. Rank shows the
                        // XP bonus at that level, and IsFound whether the player has the
                        // companion.
                        int level = CompanionService.GetLevel(_game.Player, c.SkillId);
                        return new WikiCompanionRowViewModel
                        {
                            Name = CompanionService.GetDisplayName(c.BaseName, level), Skill = Title(c.SkillId), Level = level,
                            MaxLevel = CompanionService.MaxLevel, Rank = $"+{CompanionService.GetXpBonus(level):0%} XP",
                            IsFound = _game.Player.Companions.ContainsKey(c.SkillId),
                        };
                    }),
                ]),
            WikiPane.Hunting => new WikiHuntingDetailViewModel(title,
            [
                .. ContentDatabase.Areas.Where(a => a.HuntingTargetEnemyId is not null)
                    .Select(a => (a, e: _game.EnemyDefinitions.GetById(a.HuntingTargetEnemyId!)))
                    .Where(x => x.e is not null)
                    .Select(x => new WikiHuntingAreaRowViewModel(x.a.DisplayName, x.e!.DisplayName, x.e.CombatLevel, x.e.EffectiveXpReward)),
            ]),
            WikiPane.Magic => new WikiMagicDetailViewModel(title, [.. ContentDatabase.Spells.Select(s => new WikiSpellViewModel(s))]),
            _ => new WikiBurnSkillDetailViewModel(title,
                [.. ContentDatabase.FiremakingLogs.Select(l => new WikiStatBonusViewModel($"{l.DisplayName} (Lv {l.RequiredLevel})", $"{l.XpPerAction} XP, {l.FireSecondsGranted:0} s of fire"))]),
        };
    }

    /// <summary>
    /// A key-number block holds a label and a value, with no prose text.
    /// </summary>
    private static WikiMechanicsBlockViewModel Key(string label, string value) => new() { Label = label, Value = value };

    // ---- Shared formatting for the entry view models ----------------------------------------------------------

    internal static string ItemName(string itemId) => ItemDefs.GetById(itemId)?.DisplayName ?? itemId;

    /// <summary>
    /// Upper-cases only the first character, so "fishing" becomes "Fishing". An empty id is
    /// returned as it is, because indexing it would throw.
    /// </summary>
    internal static string Title(string id) => id.Length == 0 ? id : char.ToUpperInvariant(id[0]) + id[1..];

    /// <summary>
    /// Each drop becomes one row. A fixed quantity shows once ("×1"), a range shows both ends
    /// ("×1–3"), and the chance is a percent with up to two decimals, so 0.0125 reads "1.25%".
    /// Unknown item ids are shown as the raw id.
    /// </summary>
    internal static IReadOnlyList<DropEntryViewModel> Drops(IEnumerable<DropEntry> drops) =>
        [.. drops.Select(d => new DropEntryViewModel(
            d.MinQty == d.MaxQty ? $"{ItemName(d.ItemId)} ×{d.MinQty}" : $"{ItemName(d.ItemId)} ×{d.MinQty}–{d.MaxQty}",
            $"{d.Chance:0.##%}"))];

    /// <summary>
    /// The inputs are materialised so their count is known. The last argument is true for every
    /// ingredient except the final one, so three inputs give true, true, false. Labels read "2 ×
    /// Name", falling back to the item id when no definition exists.
    /// </summary>
    internal static IReadOnlyList<IngredientViewModel> Ingredients(IEnumerable<(string ItemId, int Quantity)> inputs)
    {
        var list = inputs.ToList();
        return [.. list.Select((i, n) => new IngredientViewModel(i.ItemId, $"{i.Quantity} × {ItemName(i.ItemId)}",
            ItemDefs.GetById(i.ItemId)?.Tooltip ?? "", n < list.Count - 1))];
    }

    /// <summary>
    /// Percent-additive values are fractions shown as percents, so 0.05 gives "+5%". Any other
    /// operation shows the raw value, so 3 gives "+3".
    /// </summary>
    internal static WikiStatBonusViewModel Bonus(EquipmentStatBonus b) =>
        new(b.Stat.ToString(), b.Operation == ModifierOperation.PercentAdditive ? $"+{b.Value:0.##%}" : $"+{b.Value:0.##}");
}
