namespace Solretec.Core.PlayerModel;

/// <summary>
/// OwnedTier 0 means no auto-eat; tiers are bought in order. From tier 3 the presets replace
/// SelectedItemIds. ThresholdPercent is the HP percent below which food is eaten.
/// </summary>
public sealed class AutoEatState
{
    public int OwnedTier { get; set; }
    public bool Enabled { get; set; }
    public double ThresholdPercent { get; set; } = 50d;
    public List<string> SelectedItemIds { get; set; } = new();
    public List<AutoEatPreset> Presets { get; set; } = new();
    public string? ActivePresetId { get; set; }
    /// <summary>Set once the out-of-food event was raised, so it is raised once per shortage.</summary>
    public bool OutOfFoodNotified { get; set; }
}
