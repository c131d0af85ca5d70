namespace Solretec.Core.PlayerModel;

public sealed class ItemStack
{
    public string ItemId { get; set; } = "";
    public int Amount { get; set; }
    public bool Locked { get; set; }
    public Guid? UniqueInstanceId { get; set; }
    /// <summary>
    /// Marks a <see cref="UniqueInstanceId"/> stack as a unique catch.
    /// </summary>
    public bool IsUniqueCatch { get; set; }
    /// <summary>
    /// An index into Inventory.TabNames. The default of 0 places a stack in the first tab.
    /// </summary>
    public int TabIndex { get; set; }
}
