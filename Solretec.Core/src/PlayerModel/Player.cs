using System.Text.Json.Serialization;
using Solretec.Core.Combat;
using Solretec.Core.Events;

namespace Solretec.Core.PlayerModel;

/// <summary>
/// Root of one player's saved state. Sub-objects are created eagerly, so a newly constructed player
/// has none of them null.
/// </summary>
public sealed class Player
{
    /// <summary>
    /// Init-only: identity and creation time cannot be reassigned after construction.
    /// </summary>
    public Guid Id { get; init; }
    public string Name { get; set; } = "";
    public string AvatarId { get; set; } = "wandering_scholar";
    public DateTime CreatedAt { get; init; }
    public DateTime LastSeenAt { get; set; }

    public Wallet Wallet { get; init; } = new();
    public Inventory Inventory { get; init; } = new();
    public Equipment Equipment { get; init; } = new();
    public Skills Skills { get; init; } = new();
    public CombatStats CombatStats { get; init; } = new();
    /// <summary>
    /// These lists are getter-only. Callers add and remove entries in place, because the list
    /// itself cannot be replaced.
    /// </summary>
    [JsonObjectCreationHandling(JsonObjectCreationHandling.Populate)]
    public List<SkillSpeedBoost> SkillSpeedBoosts { get; } = new();
    [JsonObjectCreationHandling(JsonObjectCreationHandling.Populate)]
    public List<FireCapBoost> FireCapBoosts { get; } = new();
    [JsonObjectCreationHandling(JsonObjectCreationHandling.Populate)]
    public List<PlayerStatusEffect> StatusEffects { get; } = new();
    public PlayerState State { get; init; } = new();
    /// <summary>
    /// Combat holds live fight state and is kept separate from CombatStats.
    /// </summary>
    public CombatState Combat { get; init; } = new();
    public FarmingState Farming { get; init; } = new();
    public HuntingState Hunting { get; init; } = new();
    public PrayerState Prayer { get; init; } = new();
    public AutoEatState AutoEat { get; init; } = new();
    public AutoPotionState AutoPotion { get; init; } = new();
    /// <summary>
    /// WeaponCoating's effect and charges only apply while its ItemId is set.
    /// </summary>
    public WeaponCoatingState WeaponCoating { get; init; } = new();

    // One loadout per combat style group.
    public Dictionary<Solretec.Core.Combat.CombatStyleGroup, CombatStyleLoadout> CombatStyleLoadouts { get; set; } = new();

    /// <summary>
    /// Which equipped tool to use for each skill that has a tier-specific tool category
    /// (e.g. skill id "woodcutting" -> equipment slot category "woodcutting_axe",
    /// "fishing" -> "fishing_rod").
    /// </summary>
    public Dictionary<string, string> ToolLoadout { get; set; } = new();

    /// <summary>
    /// Last-used ingredient tier category per (recipe, ingredient-role) pair, keyed as
    /// "recipeId|role" (role = <see cref="Solretec.Core.Content.Models.RecipeInput.Role"/>).
    /// Only meaningful when a recipe's ingredient has <see cref="Solretec.Core.Content.Models.RecipeInput.TierCategory"/>
    /// set and more than one unlocked ingredient fits that category.
    /// </summary>
    public Dictionary<string, string> IngredientTierSelections { get; set; } = new();

    public FiremakingState Firemaking { get; init; } = new();
    public PlayerCosmetics Cosmetics { get; init; } = new();
    public PlayerProgress Progress { get; init; } = new();
    /// <summary>
    /// AchievementHandler reads these counters directly when checking milestones.
    /// </summary>
    public PlayerStatistics Statistics { get; init; } = new();

    /// <summary>
    /// Proficiency progress per proficiency id.
    /// </summary>
    public Dictionary<string, ProficiencyProgress> Proficiency { get; set; } = new();

    /// <summary>Progression state for each companion, keyed by <c>CompanionDef.Id</c>.</summary>
    public Dictionary<string, CompanionProgress> Companions { get; set; } = new();

    /// <summary>Unlocked-node state for each skill tree, keyed by <c>SkillTreeDef.Id</c>.</summary>
    public Dictionary<string, SkillTreeProgress> SkillTrees { get; set; } = new();

    /// <summary>
    /// Unique item instances the player has acquired.
    /// Each carries a list of stat bonuses applied on top of the base item definition.
    /// </summary>
    public List<UniqueItemInstance> UniqueItems { get; set; } = new();

    /// <summary>
    /// Global setting for the sell confirmation prompt. Defaults to on.
    /// </summary>
    public bool ShowSellConfirmation { get; set; } = true;

    // Not persisted — transient buffer consumed by the game loop each tick.
    [JsonIgnore]
    public List<IGameEvent> Events { get; } = new();

    /// <summary>
    /// Items that could not be added to inventory because it was full. They land here,
    /// one entry per stack, until free space reappears. Not persisted.
    /// </summary>
    [JsonIgnore]
    public List<OverflowStack> CombatOverflow { get; } = new();
}
