using System.Collections.ObjectModel;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Solretec.Core.Activities;
using Solretec.Core.Content.Models;
using Solretec.Core.Skills;
using Solretec.Core.Systems;

namespace Solretec.App.ViewModels;

/// <summary>
/// One activity of a skill page as a card, for all three card templates (App.Cards.cs: BuildRecipeCard):
/// name, level needed, inputs with owned counts, output, XP, progress and time left. A click starts it, or stops it
/// when it runs (<see cref="SkillPageViewModel.Toggle"/>). <see cref="Recipe"/> is the card itself, for the
/// template's <c>Recipe.DisplayName</c> / <c>Recipe.ExperienceDisplay</c>.
/// </summary>
public partial class ActivityCardViewModel : ObservableObject
{
    private readonly GameService _game;

    public ActivityCardViewModel(GameService game, IActivityDefinition definition, Action<ActivityCardViewModel> toggle)
    {
        _game = game;
        Definition = definition;
        SelectCommand = new RelayCommand(() => toggle(this));
    }

    public IActivityDefinition Definition { get; }
    public string Id => Definition.Id;
    public ActivityCardViewModel Recipe => this;
    public string DisplayName => Definition.DisplayName;
    public string ExperienceDisplay => Definition.XpPerAction.ToString("N0");
    public IBrush AccentBrush => RarityBrush(Definition.Rarity);
    public string CategoryName => Definition.Rarity.ToString();

    public IRelayCommand SelectCommand { get; }

    /// <summary>No recipe page exists to open: the title does what the rest of the card does.</summary>
    public IRelayCommand OpenRecipeCommand => SelectCommand;

    // No per-card bonus or boost is defined by the Core: these rows stay hidden.
    public bool HasBonus => false;
    public string BonusTooltip => "";
    public string BonusText => "";
    public string BonusDescription => "";
    public IReadOnlyList<object> Boosts { get; } = [];
    public bool HasBoosts => false;

    // Content has no art.
    public IImage? IconImage => null;
    public bool IconFound => false;

    [ObservableProperty] [NotifyPropertyChangedFor(nameof(CardOpacity), nameof(HasWarning), nameof(WarningText))]
    private bool _isLocked;

    [ObservableProperty] private bool _isActive;

    /// <summary>Why this activity last stopped (out of materials, fire out, ...); null when it didn't.</summary>
    [ObservableProperty] [NotifyPropertyChangedFor(nameof(HasStatus))]
    private string? _statusText;

    [ObservableProperty] private ObservableCollection<IngredientViewModel> _ingredients = [];
    [ObservableProperty] private string _outputDisplay = "";
    [ObservableProperty] private string _ownedDisplay = "";
    [ObservableProperty] private double _progress;
    [ObservableProperty] private string _timeLeftDisplay = "";

    public bool HasStatus => StatusText is not null;
    public bool HasIngredients => Definition.Inputs.Count > 0;
    public bool HasOutput => Definition.Outputs.Count > 0;
    public double CardOpacity => IsLocked ? 0.5 : 1;
    public bool HasWarning => IsLocked;
    public string WarningText => IsLocked ? $"Requires level {Definition.RequiredLevel}" : "";

    /// <summary>Re-reads the player's state at <paramref name="now"/>.</summary>
    public virtual void Refresh(DateTime now)
    {
        var player = _game.Player;
        var level = player.Skills.All.TryGetValue(Definition.SkillId, out var skill) ? skill.Level : 1;
        IsLocked = level < Definition.RequiredLevel;
        IsActive = player.State.CurrentActivityId == Id;

        var inputs = ActivitySystem.ResolveEffectiveInputs(Definition, player);
        var tiered = (Definition as FletchingItemDef)?.Ingredients;
        Ingredients = new(inputs.Select((i, index) =>
        {
            var name = ItemName(i.ItemId);
            var tiers = tiered?[index].Tiers;
            return tiers is null
                ? new IngredientViewModel($"{name} {Owned(i.ItemId)}/{i.Amount}", $"{name}: {i.Amount} per action, {Owned(i.ItemId)} owned")
                : new IngredientViewModel($"{name} {Owned(i.ItemId)}/{i.Amount} ▾", $"{name}: {i.Amount} per action, {Owned(i.ItemId)} owned. Click for the next tier.",
                    new RelayCommand(() => SelectTier(tiers[(tiers.ToList().FindIndex(t => t.ItemId == i.ItemId) + 1) % tiers.Count].ItemId)));
        }));

        var output = ActivitySystem.ResolveEffectiveOutputs(Definition, player).FirstOrDefault();
        OutputDisplay = output is null ? "" :
            "×" + (output.MinAmount == output.MaxAmount ? $"{output.MinAmount}" : $"{output.MinAmount}-{output.MaxAmount}")
            // A card with inputs is named after its output already; a gathering card names what it yields.
            + (inputs.Count == 0 ? $" {ItemName(output.ItemId)}" : "");
        OwnedDisplay = output is null ? "" : Owned(output.ItemId).ToString("N0");

        var duration = _game.Engine.GetActivityEffectiveDuration(player, Id, now);
        Progress = IsActive && duration > TimeSpan.Zero ? Math.Clamp((now - player.State.LastTickAt) / duration, 0, 1) : 0;

        // Actions left on the scarcest input, times the time per action; gathering has no end.
        var actions = inputs.Count == 0 ? (int?)null : inputs.Min(i => Owned(i.ItemId) / i.Amount);
        TimeLeftDisplay = actions is { } n ? FormatTime(duration * n) : "∞";
    }

    /// <summary>Makes a tiered recipe take <paramref name="tierItemId"/> from now on.</summary>
    public void SelectTier(string tierItemId)
    {
        _game.Activities.SetIngredientTier(_game.Player, Id, tierItemId);
        Refresh(_game.Player.LastSeenAt);
    }

    protected int Owned(string itemId) => _game.Inventory.GetQuantity(_game.Player, itemId);

    protected string ItemName(string itemId) => _game.ItemDefinitions.GetById(itemId)?.DisplayName ?? itemId;

    public static string FormatTime(TimeSpan time) =>
        time.TotalHours >= 1 ? $"{(int)time.TotalHours}h {time.Minutes}m" :
        time.TotalMinutes >= 1 ? $"{time.Minutes}m {time.Seconds}s" : $"{time.Seconds}s";

    public static IBrush RarityBrush(Rarity rarity) => rarity switch
    {
        Rarity.Uncommon => new ImmutableSolidColorBrush(0xFF5FA86A),
        Rarity.Rare => new ImmutableSolidColorBrush(0xFF4F8BD0),
        Rarity.Epic => new ImmutableSolidColorBrush(0xFF9B5FD0),
        Rarity.Legendary => new ImmutableSolidColorBrush(0xFFE0B15C),
        Rarity.Mythic => new ImmutableSolidColorBrush(0xFFD0505E),
        _ => new ImmutableSolidColorBrush(0xFF6E6470),
    };
}
