using Solretec.Core.Events;
using Solretec.Core.PlayerModel;

namespace Solretec.Core.Systems;

/// <summary>
/// Detects prolonged offline gaps (time since last tick exceeds the cap).
/// </summary>
public sealed class OfflineProgressSystem : IGameSystem
{
    /// <summary>
    /// The base cap before any purchased extension hours.
    /// </summary>
    private static readonly TimeSpan BaseMaxOffline = TimeSpan.FromHours(12);

    /// <summary>Offline gains run at 50% passive rate (handled by the services that apply them).</summary>
    public const double OfflineEfficiency = 0.5;

    /// <summary>
    /// Effective offline cap for a player: the base 12 hours plus any offline extension hours owned.
    /// </summary>
    public static TimeSpan GetMaxOffline(Player player)
    {
        ArgumentNullException.ThrowIfNull(player);
        // For example, 6 owned hours give an 18-hour cap.
        return BaseMaxOffline + TimeSpan.FromHours(player.State.OfflineExtensionHoursOwned);
    }

    public void Tick(Player player, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(player);

        TimeSpan gap = now - player.State.LastTickAt;
        // A zero or negative gap, such as clock skew, leaves the state untouched.
        if (gap <= TimeSpan.Zero) return;

        TimeSpan cap = GetMaxOffline(player);
        if (gap > cap)
        {
            player.Events.Add(new OfflineProgressCappedEvent(player.Id, gap, cap));
            // Moving LastTickAt forward makes systems that measure from it replay at most the cap.
            player.State.LastTickAt = now - cap;
        }
    }
}
