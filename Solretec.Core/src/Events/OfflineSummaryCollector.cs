namespace Solretec.Core.Events;

/// <summary>
/// Collects offline-relevant event results during fast-forward.
/// </summary>
public sealed class OfflineSummaryCollector
    : IGameEventHandler<ItemGainedEvent>,
      IGameEventHandler<GoldGainedEvent>,
      IGameEventHandler<HuntingContractCompletedEvent>,
      IGameEventHandler<FarmingHarvestBlockedEvent>
{
    /// <summary>
    /// Repeated items are kept as separate entries, not merged, so two gains of the same item
    /// appear twice in gain order.
    /// </summary>
    public List<(string ItemId, int Amount)> Gains { get; } = [];

    /// <summary>
    /// Sums every gold gain in this chunk; there is no clamp, so negative amounts would reduce it.
    /// </summary>
    public long TotalGold { get; private set; }

    /// <summary>
    /// Area ids for each hunting contract completed during this offline chunk.
    /// </summary>
    public List<string> CompletedHuntingContractAreaIds { get; } = [];

    /// <summary>
    /// Herb ids whose harvest was blocked during this offline chunk — see
    /// <see cref="FarmingHarvestBlockedEvent"/>.
    /// </summary>
    public HashSet<string> BlockedHerbIds { get; } = [];

    public void Handle(PlayerModel.Player player, ItemGainedEvent gameEvent)
    {
        ArgumentNullException.ThrowIfNull(gameEvent);
        Gains.Add((gameEvent.ItemId, gameEvent.Amount));
    }

    public void Handle(PlayerModel.Player player, GoldGainedEvent gameEvent)
    {
        ArgumentNullException.ThrowIfNull(gameEvent);
        TotalGold += gameEvent.Amount;
    }

    public void Handle(PlayerModel.Player player, HuntingContractCompletedEvent gameEvent)
    {
        ArgumentNullException.ThrowIfNull(gameEvent);
        // One entry per completed contract, so an area can appear more than once.
        CompletedHuntingContractAreaIds.Add(gameEvent.AreaId);
    }

    public void Handle(PlayerModel.Player player, FarmingHarvestBlockedEvent gameEvent)
    {
        ArgumentNullException.ThrowIfNull(gameEvent);
        BlockedHerbIds.Add(gameEvent.HerbId);
    }
}
