/*
 * Builds the sidebar once, with each entry holding a factory, so a page is created anew each time
 * it is opened; every selection goes through Open, which clears the other lists and replaces
 * CurrentPage. Changing CurrentPage tells the old page that it was left and the new page that it
 * is shown. The constructor also refreshes the player box and active quest on game updates,
 * handles achievement and death events from the engine, saves on desktop exit, loads the most
 * recently seen character or opens character selection, and checks the update feed.
 */
using System.Collections.ObjectModel;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Combat;
using Solretec.Core.Content.Models;
using Solretec.Core.Events;

namespace Solretec.App.ViewModels;

/// <summary>
/// The main window: player box, active quest, the seven sidebar lists (one selection across all of them),
/// the current page (null shows the home page), the achievement toast, the death overlay and the update banner.
/// </summary>
public sealed partial class MainWindowViewModel : ObservableObject
{
    /// <summary>
    /// The shared game service; every page factory passes this same instance on.
    /// </summary>
    private readonly GameService _game = GameService.Current;
    /// <summary>
    /// Kept so the active-quest button can select the Quests entry directly.
    /// </summary>
    private readonly SidebarItemViewModel _questsItem;
    /// <summary>
    /// Set only when the feed reports a newer version, which is also the only case in which the
    /// update banner shows.
    /// </summary>
    private readonly string? _downloadUrl;

    public MainWindowViewModel()
    {
        _questsItem = new("📜", "Quests", () => new QuestViewModel(_game));
        CharacterItems =
        [
            new("🛡️", "Gear", () => new GearViewModel(_game)),
            new("🎒", "Inventory", () => new InventoryViewModel(_game)),
            new("🔧", "Tools", () => new ToolsViewModel(_game)),
            new("🌳", "Skill tree", () => new SkillTreeViewModel(_game, SkillTreeViewModel.FirstSkillId)),
            new("🛒", "Shop", () => new ShopViewModel(_game)),
            _questsItem,
        ];
        ReferenceItems =
        [
            new("📖", "Wiki", () => new WikiViewModel(_game)),
            new("🐉", "Bestiary", () => new BestiaryViewModel(_game)),
        ];
        CombatItems =
        [
            new("⚔️", "Combat", () => new CombatViewModel(_game)),
            new("🏰", "Dungeons", () => new DungeonsViewModel(_game, ShowPage)),
            new("🏟️", "Arena", () => new CombatArenaViewModel()),
        ];
        CombatTrainingItems =
        [
            new("🙏", "Prayer", () => new PrayerViewModel(_game)),
            new("🏹", "Hunting", () => new HuntingViewModel(_game)),
        ];
        GatheringItems =
        [
            new("🪓", "Woodcutting", () => new WoodcuttingViewModel(_game, OpenSkillTree)),
            new("🎣", "Fishing", () => new FishingViewModel(_game, OpenSkillTree)),
            new("🌱", "Farming", () => new FarmingViewModel(_game, OpenSkillTree)),
            new("🗝️", "Thieving", () => new ThievingViewModel(_game, OpenSkillTree)),
        ];
        TradeItems =
        [
            new("🍳", "Cooking", () => new CookingViewModel(_game, OpenSkillTree)),
            new("💍", "Crafting", () => new CraftingViewModel(_game, OpenSkillTree)),
            new("🔨", "Smithing", () => new SmithingViewModel(_game, OpenSkillTree)),
            new("🪶", "Fletching", () => new Activities.FletchingViewModel(_game, OpenSkillTree)),
            new("🔥", "Firemaking", () => new FiremakingViewModel(_game, OpenSkillTree)),
            new("🔮", "Runecrafting", () => new RunecraftingViewModel(_game, OpenSkillTree)),
            new("⚗️", "Alchemy", () => new AlchemyViewModel(_game, OpenSkillTree)),
            new("🧵", "Tailoring", () => new TailoringViewModel(_game, OpenSkillTree)),
        ];
        StatsItems =
        [
            new("🏆", "Achievements", () => new AchievementsViewModel(_game)),
        ];
        _game.Updated += Refresh;
        // Achievements and deaths arrive as engine events rather than through Updated, so each has
        // its own handler.
        _game.Engine.Register(new DelegateEventHandler<AchievementUnlockedEvent>((_, e) => ShowAchievement(e.AchievementId)));
        _game.Engine.Register(new DelegateEventHandler<PlayerDiedEvent>((_, e) =>
        {
            // When the enemy has no definition, its id is shown as it is.
            DeathMessage = $"You were killed by {_game.EnemyDefinitions.GetById(e.EnemyId)?.DisplayName ?? e.EnemyId}.";
            IsDeathOverlayVisible = true;
        }));
        if (Application.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
            desktop.Exit += (_, _) => _game.SaveAsync().GetAwaiter().GetResult();

        // The last player played is the one seen last; with no save, the first page is the character screen.
        if (!_game.HasPlayer && _game.LoadPlayers().MaxBy(p => p.LastSeenAt) is { } last)
            ShowOfflineProgress(_game.Select(last));
        else if (!_game.HasPlayer)
            CurrentPage = new ProfileSelectViewModel(_game, NavigateHome, ShowOfflineProgress);
        Refresh();

        // Versions are compared as Version values, so "1.10.0" counts as newer than "1.9.0",
        // unlike a string comparison.
        if (UpdateFeed.ReadLatest() is { } latest && Version.Parse(latest.Version) > Version.Parse(AppVersion.Current))
        {
            LatestVersion = latest.Version;
            _downloadUrl = latest.DownloadUrl;
            IsUpdateAvailable = true;
        }
    }

    [ObservableProperty] private string _playerName = "";
    [ObservableProperty] [NotifyPropertyChangedFor(nameof(HasPlayerTitle))] private string? _playerTitle;
    [ObservableProperty] private int _totalLevel;
    [ObservableProperty] private int _combatLevel;
    public bool HasPlayerTitle => PlayerTitle is not null;

    [ObservableProperty] private bool _hasActiveQuest;
    [ObservableProperty] [NotifyPropertyChangedFor(nameof(HasActiveQuestStepLabel))] private string? _activeQuestStepLabel;
    [ObservableProperty] private string _activeQuestName = "";
    [ObservableProperty] private double _activeQuestProgress;
    [ObservableProperty] private string _activeQuestObjective = "";
    public bool HasActiveQuestStepLabel => ActiveQuestStepLabel is not null;

    public ObservableCollection<SidebarItemViewModel> ReferenceItems { get; }
    public ObservableCollection<SidebarItemViewModel> CharacterItems { get; }
    public ObservableCollection<SidebarItemViewModel> CombatItems { get; }
    public ObservableCollection<SidebarItemViewModel> CombatTrainingItems { get; }
    public ObservableCollection<SidebarItemViewModel> GatheringItems { get; }
    public ObservableCollection<SidebarItemViewModel> TradeItems { get; }
    public ObservableCollection<SidebarItemViewModel> StatsItems { get; }

    [ObservableProperty] private SidebarItemViewModel? _selectedReferenceItem;
    [ObservableProperty] private SidebarItemViewModel? _selectedCharacterItem;
    [ObservableProperty] private SidebarItemViewModel? _selectedCombatItem;
    [ObservableProperty] private SidebarItemViewModel? _selectedCombatTrainingItem;
    [ObservableProperty] private SidebarItemViewModel? _selectedGatheringItem;
    [ObservableProperty] private SidebarItemViewModel? _selectedTradeItem;
    [ObservableProperty] private SidebarItemViewModel? _selectedStatsItem;

    partial void OnSelectedReferenceItemChanged(SidebarItemViewModel? value) => Open(value);
    partial void OnSelectedCharacterItemChanged(SidebarItemViewModel? value) => Open(value);
    partial void OnSelectedCombatItemChanged(SidebarItemViewModel? value) => Open(value);
    partial void OnSelectedCombatTrainingItemChanged(SidebarItemViewModel? value) => Open(value);
    partial void OnSelectedGatheringItemChanged(SidebarItemViewModel? value) => Open(value);
    partial void OnSelectedTradeItemChanged(SidebarItemViewModel? value) => Open(value);
    partial void OnSelectedStatsItemChanged(SidebarItemViewModel? value) => Open(value);

    /// <summary>Null shows the home page.</summary>
    [ObservableProperty] private ViewModelBase? _currentPage;

    /// <summary>
    /// The old page is told it was left before the new one is shown; a null page is the home page
    /// and gets neither call.
    /// </summary>
    partial void OnCurrentPageChanged(ViewModelBase? oldValue, ViewModelBase? newValue)
    {
        oldValue?.Left();
        newValue?.Shown();
    }

    [ObservableProperty] private bool _isAchievementToastVisible;
    [ObservableProperty] private string _achievementToastTitle = "";
    [ObservableProperty] private string _achievementToastDescription = "";

    [ObservableProperty] private bool _isUpdateAvailable;
    [ObservableProperty] private string _latestVersion = "";

    [ObservableProperty] private bool _isDeathOverlayVisible;
    [ObservableProperty] private string _deathMessage = "";

    [RelayCommand]
    private void NavigateHome()
    {
        // Clearing the sidebar lets the same entry be clicked again later to reopen its page.
        ClearSelection(null);
        CurrentPage = null;
    }

    [RelayCommand]
    private void OpenCharacterSelect()
    {
        ClearSelection(null);
        CurrentPage = new ProfileSelectViewModel(_game, NavigateHome, ShowOfflineProgress);
    }

    [RelayCommand]
    private void OpenActiveQuest() => SelectedCharacterItem = _questsItem;

    [RelayCommand]
    private async Task DownloadUpdate()
    {
        // Opens the download link through the main window's launcher; without a desktop main
        // window nothing happens.
        if ((Application.Current?.ApplicationLifetime as IClassicDesktopStyleApplicationLifetime)?.MainWindow is { } window)
            await window.Launcher.LaunchUriAsync(new Uri(_downloadUrl!));
    }

    [RelayCommand]
    private void DismissUpdate() => IsUpdateAvailable = false;

    [RelayCommand]
    private void DismissDeath() => IsDeathOverlayVisible = false;

    /// <summary>
    /// A skill page's tree button: the Skill tree page for <paramref name="skillId"/>; its Back returns to the page open now.
    /// The sidebar selection is cleared, so clicking the page's entry opens it again.
    /// </summary>
    internal void OpenSkillTree(string skillId)
    {
        // The page open now is captured so that the tree's Back restores that same instance rather
        // than a new one.
        var previous = CurrentPage;
        ClearSelection(null);
        CurrentPage = new SkillTreeViewModel(_game, skillId, () => CurrentPage = previous);
    }

    /// <summary>The welcome-back summary of a character just loaded; Continue shows the home page.</summary>
    private void ShowOfflineProgress(OfflineCatchUp? caughtUp)
    {
        // A null catch-up leaves the current page as it is.
        if (caughtUp is null) return;
        ClearSelection(null);
        CurrentPage = new OfflineProgressViewModel(_game, caughtUp, NavigateHome);
    }

    private void Open(SidebarItemViewModel? item)
    {
        // A null item comes from a selection being cleared by ClearSelection and changes nothing.
        if (item is null) return;
        ClearSelection(item);
        // An entry without a factory sets a null page, which is the home page.
        CurrentPage = item.CreatePage?.Invoke();
    }

    private void ClearSelection(SidebarItemViewModel? keep)
    {
        // Each entry is built into exactly one list, so after this, at most one selection stays
        // set across all seven lists.
        if (SelectedReferenceItem != keep) SelectedReferenceItem = null;
        if (SelectedCharacterItem != keep) SelectedCharacterItem = null;
        if (SelectedCombatItem != keep) SelectedCombatItem = null;
        if (SelectedCombatTrainingItem != keep) SelectedCombatTrainingItem = null;
        if (SelectedGatheringItem != keep) SelectedGatheringItem = null;
        if (SelectedTradeItem != keep) SelectedTradeItem = null;
        if (SelectedStatsItem != keep) SelectedStatsItem = null;
    }

    private void Refresh()
    {
        var player = _game.Player;
        PlayerName = player.Name;
        PlayerTitle = player.Cosmetics.EquippedTitleId is { } title ? _game.CosmeticDefinitions.GetById(title)?.Value : null;
        TotalLevel = GameService.TotalLevel(player);
        CombatLevel = CombatLevelCalculator.Calculate(player);

        // On a dictionary, FirstOrDefault gives a default pair when no quest is in progress, so
        // questId is null and the quest box is hidden.
        var (questId, progress) = player.Progress.Quests.FirstOrDefault(q => q.Value.State == QuestState.InProgress);
        var quest = questId is null ? null : _game.QuestDefinitions.GetById(questId);
        HasActiveQuest = quest is not null;
        if (quest is null) return;
        var now = DateTime.UtcNow;
        // A 30-minute quest started 12 minutes ago has 18 minutes left, so its progress is 1 -
        // 18/30 = 0.4.
        var left = quest.Duration - (now - progress.StartedAt!.Value);
        var ready = _game.Quests.IsReadyToTurnIn(player, quest.Id, now);
        ActiveQuestName = quest.DisplayName;
        // Once the quest is ready, progress is pinned to 1 and the step label is set to null,
        // which hides it through HasActiveQuestStepLabel.
        ActiveQuestProgress = ready ? 1 : 1 - left / quest.Duration;
        // With 18 minutes left, the label reads "0:18:00 left".
        ActiveQuestStepLabel = ready ? null : $"{left:h\\:mm\\:ss} left";
        ActiveQuestObjective = ready ? "Ready to turn in" : quest.Description;
    }

    private void ShowAchievement(string achievementId)
    {
        var achievement = _game.AchievementDefinitions.GetById(achievementId);
        AchievementToastTitle = achievement?.DisplayName ?? achievementId;
        AchievementToastDescription = achievement?.Description ?? "";
        IsAchievementToastVisible = true;
        // A one-shot dispatcher timer hides the toast four seconds after it is shown.
        DispatcherTimer.RunOnce(() => IsAchievementToastVisible = false, TimeSpan.FromSeconds(4));
    }

    /// <summary>A page opened by another page: the dungeon-complete page from Dungeons, and Dungeons again after it.</summary>
    private void ShowPage(ViewModelBase page) => CurrentPage = page;
}
