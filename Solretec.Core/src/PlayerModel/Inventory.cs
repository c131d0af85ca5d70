namespace Solretec.Core.PlayerModel;

public sealed class Inventory
{
    public const int BaseCapacity = 100;

    public int Capacity { get; set; } = BaseCapacity;
    /// <summary>
    /// Each stack's TabIndex points into TabNames and TabFilters, so those two lists must stay the
    /// same length.
    /// </summary>
    public List<ItemStack> Items { get; set; } = new();

    /// <summary>
    /// Ordered list of tab display names. Index 0 is the default tab.
    /// </summary>
    public List<string> TabNames { get; set; } = new() { "Tab 1" };

    /// <summary>
    /// Parallel to <see cref="TabNames"/>. One entry per tab; null = no filter for that tab.
    /// </summary>
    public List<TabFilterRule?> TabFilters { get; set; } = new() { null };
}
