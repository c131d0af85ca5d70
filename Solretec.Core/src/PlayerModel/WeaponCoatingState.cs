namespace Solretec.Core.PlayerModel;

public sealed class WeaponCoatingState
{
    /// <summary>Null = no coating currently applied. Otherwise the coating item, the status
    /// effect (e.g. <see cref="StatusEffectType.Poisoned"/>) the player's attacks apply, and
    /// how many charges remain.</summary>
    public string? ItemId { get; set; }
    public StatusEffectType Effect { get; set; }
    /// <summary>
    /// Effect and ChargesRemaining only mean something while ItemId is non-null.
    /// </summary>
    public int ChargesRemaining { get; set; }
}
