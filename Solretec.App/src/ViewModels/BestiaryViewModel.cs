/*
 * Builds one entry per enemy definition once, then on every refresh passes each entry the player's
 * combat statistics and recounts the entries reporting IsMet for the summary.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Solretec.App.ViewModels;

/// <summary>The Bestiary page: every enemy, with the player's kills; the ones never fought are dimmed.</summary>
public sealed partial class BestiaryViewModel : ViewModelBase
{
    private readonly GameService _game;

    public BestiaryViewModel(GameService game)
    {
        _game = game;
        Entries = game.EnemyDefinitions.All.Select(e => new BestiaryEntryViewModel(e)).ToList();
        RefreshOnUpdates(game, Refresh);
        Refresh();
    }

    public List<BestiaryEntryViewModel> Entries { get; }

    [ObservableProperty] private string _summaryText = "";

    private void Refresh()
    {
        foreach (var entry in Entries)
            entry.Refresh(_game.Player.Statistics.Combat);
        // With 12 entries of which 5 are met, this reads "5 / 12 discovered".
        SummaryText = $"{Entries.Count(e => e.IsMet)} / {Entries.Count} discovered";
    }
}
