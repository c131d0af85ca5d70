namespace Solretec.Core.PlayerModel;

/// <summary>
/// A named set of foods, each with an optional own HP threshold (percent), and the potions to
/// drink while it is active.
/// </summary>
public sealed class AutoEatPreset
{
    public string Id { get; set; } = Guid.NewGuid().ToString("N");
    public string Name { get; set; } = "Preset";
    public List<string> ItemIds { get; set; } = new();
    public Dictionary<string, double> ItemThresholds { get; set; } = new();
    public List<string> PotionItemIds { get; set; } = new();
}
