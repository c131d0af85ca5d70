/*
 * One stat modifier: its source id and type, the target stat, the operation and value to apply,
 * and an optional expiry.
 */
namespace Solretec.Core.PlayerModel;

public sealed class StatModifier
{
    public string Id { get; set; } = "";
    public string SourceId { get; set; } = "";
    public StatModifierSource SourceType { get; set; }
    public StatType Stat { get; set; }
    public ModifierOperation Operation { get; set; }
    public double Value { get; set; }
    public DateTime? ExpiresAt { get; set; }
}
