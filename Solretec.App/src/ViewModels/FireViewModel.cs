/*
 * Takes a snapshot of the shared fire at one moment: the time left, that time as a fraction of the
 * boosted cap, and a status line. The values never change after construction.
 */
using Solretec.Core.PlayerModel;

namespace Solretec.App.ViewModels;

/// <summary>The shared fire (Firemaking lights it, Cooking needs it): time left against its cap.</summary>
public sealed class FireViewModel
{
    public FireViewModel(Player player, DateTime now)
    {
        var remaining = player.Firemaking.Remaining(now);
        var cap = FiremakingState.MaxDuration + FireCapBoost.TotalBonus(player, now);
        IsLit = player.Firemaking.IsLit(now);
        // Dividing one TimeSpan by another gives a double, so 10 minutes left of a 40-minute cap
        // fills the bar to 0.25.
        Progress = remaining / cap;
        RemainingText = IsLit
            ? $"🔥 Fire: {ActivityCardViewModel.FormatTime(remaining)} left of {ActivityCardViewModel.FormatTime(cap)}"
            : "No fire lit: burn logs on the Firemaking page to light one.";
    }

    public bool IsLit { get; }
    public double Progress { get; }
    public string RemainingText { get; }
    public double RemainingFraction => Progress;
    public string StatusText => RemainingText;
}
