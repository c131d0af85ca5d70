using System.Collections.Generic;
using System.ComponentModel;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Solretec.App.ViewModels;
using Solretec.Core.Entities;
using Solretec.Core.ViewModels;

namespace Solretec.App.Views;

/// <summary>
/// Visual arena for one combat encounter:
///   - Top row: ally side (left→right) VS enemy side (left→right)
///   - Middle: CombatFeed log
///   - Bottom: action bar (Attack + ability buttons) — visible only on player turn.
/// Reads CombatViewModel.ActorLayout each time the VM signals that the
/// layout has been replaced; tears down + rebuilds card UIs.
/// </summary>
public partial class CombatArenaView : UserControl
{
    private readonly List<CombatantCardView> _allyCards = new();
    private readonly List<CombatantCardView> _enemyCards = new();
    private readonly Dictionary<string, CombatantCardView> _byId = new();

    public CombatArenaView()
    {
        InitializeComponent();
        DataContextChanged += OnDataContextChanged;
    }

    private void OnDataContextChanged(object? sender, System.EventArgs e)
    {
        if (DataContext is CombatViewModel vm)
        {
            // Subscribe to layout replacement events.
            vm.ActorLayout.ListChanged += OnLayoutChanged;
            // Subscribe to per-combatant PropertyChanged so HP updates fire HpChanged.
            vm.ActorLayout.ListChanged += AttachPropertyChangeWatchers;
            // ListChanged only reports later changes, so combatants already in the layout need
            // their watchers attached now.
            AttachPropertyChangeWatchers();
            // This assignment replaces any callback set earlier rather than adding to it.
            vm.HpChanged = OnHpChanged;
            Rebuild();
        }
    }

    private void AttachPropertyChangeWatchers(object? sender = null, ListChangedEventArgs? e = null)
    {
        if (DataContext is not CombatViewModel vm) return;
        // Detach prior handlers to avoid duplicates on reattach
        foreach (var c in vm.ActorLayout)
        {
            // Removing before adding keeps exactly one handler per combatant, since this runs on
            // every list change and possibly twice for the same change.
            c.PropertyChanged -= OnCombatantPropertyChanged;
            c.PropertyChanged += OnCombatantPropertyChanged;
        }
    }

    private void OnCombatantPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only health-related properties refresh a card; other property changes are ignored.
        if (e.PropertyName == nameof(CombatantView.Hp)
         || e.PropertyName == nameof(CombatantView.MaxHp)
         || e.PropertyName == nameof(CombatantView.IsAlive))
        {
            // A combatant without a card yet is skipped; the next rebuild creates one for it.
            if (sender is CombatantView cv && _byId.TryGetValue(cv.Id, out var card))
                card.Refresh();
        }
    }

    private void OnLayoutChanged(object? sender, ListChangedEventArgs e)
    {
        AttachPropertyChangeWatchers();
        Rebuild();
    }

    private void OnHpChanged(string combatantId, int newHp)
    {
        if (_byId.TryGetValue(combatantId, out var card))
            card.Refresh();
    }

    private void Rebuild()
    {
        if (DataContext is not CombatViewModel vm)
        {
            AllySide.Children.Clear();
            EnemySide.Children.Clear();
            _allyCards.Clear();
            _enemyCards.Clear();
            _byId.Clear();
            return;
        }

        // Both panels and all lookups are emptied first so a rebuild never leaves duplicate cards.
        AllySide.Children.Clear();
        EnemySide.Children.Clear();
        _allyCards.Clear();
        _enemyCards.Clear();
        _byId.Clear();

        foreach (var c in vm.ActorLayout)
        {
            var card = new CombatantCardView
            {
                HorizontalAlignment = Avalonia.Layout.HorizontalAlignment.Stretch,
                VerticalAlignment = Avalonia.Layout.VerticalAlignment.Top,
                Margin = new Avalonia.Thickness(0, 0, 6, 0),
            };
            card.Bind(c);
            // If two combatants share an Id, the later card wins here and only it gets refreshed.
            _byId[c.Id] = card;

            // Any side other than Ally is placed with the enemies.
            if (c.Side == BossSide.Ally)
            {
                AllySide.Children.Add(card);
                _allyCards.Add(card);
            }
            else
            {
                EnemySide.Children.Add(card);
                _enemyCards.Add(card);
            }
        }
    }
}
