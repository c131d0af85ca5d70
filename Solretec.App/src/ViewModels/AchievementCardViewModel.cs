/*
 * Turns one achievement definition into display state. Refresh reads the player's counted progress
 * and unlocked set, then sets the fraction, text, opacity and border brush. Progress is capped at
 * the threshold.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using Solretec.Core.Content.Models;
using Solretec.Core.Events;
using Solretec.Core.PlayerModel;

namespace Solretec.App.ViewModels;

/// <summary>One achievement: unlocked or not, and the player's count against its threshold.</summary>
public sealed partial class AchievementCardViewModel(AchievementDef def) : ObservableObject
{
    public string Title { get; } = def.DisplayName;
    public string Description { get; } = def.Description;

    [ObservableProperty] private bool _isUnlocked;
    [ObservableProperty] private double _progressFraction;
    [ObservableProperty] private string _relativeProgress = "";
    [ObservableProperty] private double _cardOpacity;
    [ObservableProperty] private IBrush? _borderBrush;

    internal void Refresh(Player player)
    {
        // The cap keeps the text from reading, say, 12 / 10 when the count passes a threshold of
        // 10.
        var progress = Math.Min(AchievementHandler.GetProgress(player, def), def.Threshold);
        IsUnlocked = player.Progress.UnlockedAchievements.ContainsKey(def.Id);
        // An unlocked card shows a full bar even if its counted progress is below the threshold.
        ProgressFraction = IsUnlocked ? 1 : (double)progress / def.Threshold;
        RelativeProgress = $"{progress:N0} / {def.Threshold:N0}";
        CardOpacity = IsUnlocked ? 1 : 0.6;
        // With no running Application, or a missing resource key, the border brush is null.
        BorderBrush = Application.Current?.FindResource(IsUnlocked ? "SolretecAccentBrush" : "SolretecBorderBrush") as IBrush;
    }
}
