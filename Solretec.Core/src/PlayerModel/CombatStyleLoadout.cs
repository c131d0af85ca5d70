namespace Solretec.Core.PlayerModel;

/// <summary>
/// Settings saved for one combat style group and restored when the player switches to it.
/// </summary>
public sealed class CombatStyleLoadout
{
    public List<string> PrayerIds { get; set; } = new();
    public string? SpellId { get; set; }
    public bool AutoEatEnabled { get; set; }
    public double AutoEatThresholdPercent { get; set; } = 50d;
    public List<string> AutoEatItemIds { get; set; } = new();
    public string? SelectedAutoEatPresetId { get; set; }
    public bool AutoPotionEnabled { get; set; }
    public List<string> AutoPotionItemIds { get; set; } = new();
}
