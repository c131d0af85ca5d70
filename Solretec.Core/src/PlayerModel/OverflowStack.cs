namespace Solretec.Core.PlayerModel;

/// <summary>
/// A plain item stack held in an overflow queue outside the main inventory until
/// space opens. Separate from inventory <see cref="ItemStack"/> because overflow
/// never carries lock or unique-instance flags.
/// </summary>
public sealed class OverflowStack
{
    /// <summary>
    /// One entry holds a whole stack, matching the one-entry-per-stack rule of
    /// Player.CombatOverflow.
    /// </summary>
    public string ItemId { get; set; } = "";
    public int Amount { get; set; }
}
