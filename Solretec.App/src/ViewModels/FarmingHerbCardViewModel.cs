using System.Windows.Input;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Content.Models;
using Solretec.Core.Services;

namespace Solretec.App.ViewModels;

/// <summary>
/// One herb on the Farming page, planted in the patch named after it. A click plants it (FarmingService) or clears
/// its patch; FarmingSystem harvests it into the inventory and replants it as the engine ticks.
/// <see cref="Herb"/> is the card itself, for the view's <c>Herb.Name</c>.
/// </summary>
public sealed partial class FarmingHerbCardViewModel : ObservableObject
{
    private readonly GameService _game;
    private readonly Action _changed;

    public FarmingHerbCardViewModel(GameService game, FarmingHerbDef herb, Action changed)
    {
        _game = game;
        _changed = changed;
        Definition = herb;
        Toggle = new RelayCommand(TogglePatch);
        ToggleCompost = new RelayCommand(ToggleUseCompost);
    }

    public FarmingHerbDef Definition { get; }
    public FarmingHerbCardViewModel Herb => this;
    public string Name => Definition.DisplayName;
    public IBrush Accent => ActivityCardViewModel.RarityBrush(Definition.Rarity);
    public int XpPerCycle => Definition.XpPerAction;
    public string TooltipText => $"{XpPerCycle} Farming XP per harvest";
    public string LevelText => $"Lv {Definition.RequiredLevel}";
    public string IdleText => "Fallow: click to plant";
    public Bitmap? Icon => null;
    public bool HasIcon => Icon is not null;

    /// <summary>No item page exists to open: the name is plain text.</summary>
    public bool HasItemLink => false;
    public ICommand OpenItem { get; } = new RelayCommand(() => { }, () => false);

    public ICommand Toggle { get; }
    public ICommand ToggleCompost { get; }

    [ObservableProperty] [NotifyPropertyChangedFor(nameof(IsGrowing), nameof(IsFallow))]
    private bool _isActive;
    public bool IsGrowing => IsActive;
    public bool IsFallow => !IsActive;

    [ObservableProperty] private string _timeLeftText = "";
    [ObservableProperty] private int _stock;
    [ObservableProperty] private bool _useCompost;
    [ObservableProperty] private bool _isCompostStarved;
    [ObservableProperty] private string _compostChipText = "";
    [ObservableProperty] private double _progress;
    [ObservableProperty] private bool _isBlocked;
    public string BlockedText => "Harvest blocked: inventory full";

    private string PatchId => Definition.Id;

    public void Refresh(DateTime now)
    {
        var player = _game.Player;
        var patch = player.Farming.Patches.FirstOrDefault(p => p.PatchId == PatchId);
        IsActive = patch is not null;
        Stock = Definition.LootTable.Sum(d => _game.Inventory.GetQuantity(player, d.ItemId));
        UseCompost = patch?.UseCompost ?? false;
        IsCompostStarved = UseCompost && !_game.Inventory.HasAtLeast(player, FarmingService.CompostItemId, 1);
        CompostChipText = IsCompostStarved ? "Compost: no Fish Offal" : UseCompost ? "Compost: on" : "Compost: off";
        // FarmingSystem harvests every patch due by the tick; one still due after it was blocked.
        IsBlocked = patch is not null && patch.HarvestableAt <= now;
        Progress = patch is null ? 0 : Math.Clamp((now - patch.PlantedAt) / (patch.HarvestableAt - patch.PlantedAt), 0, 1);
        TimeLeftText = patch is null ? "" : $"Ready in {ActivityCardViewModel.FormatTime(patch.HarvestableAt > now ? patch.HarvestableAt - now : TimeSpan.Zero)}";
    }

    private void TogglePatch()
    {
        if (IsActive)
            _game.Farming.ClearPatch(_game.Player, PatchId);
        else
            _game.Farming.PlantHerb(_game.Player, Definition.Id, PatchId, DateTime.UtcNow);
        _changed();
    }

    private void ToggleUseCompost()
    {
        _game.Farming.SetUseCompost(_game.Player, PatchId, !UseCompost);
        _changed();
    }
}
