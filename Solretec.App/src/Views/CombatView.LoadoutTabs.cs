/*
 * Manages the loadout tab area of the combat view. It draws a highlight rectangle behind the
 * selected tab and a thin selector line, and colors the container border by which loadout is
 * active. InitializeSelectLoadout hooks up events so the highlight is redrawn when the panel
 * loads, when the tab selection changes, when a right-loadout slot, spell or prayer gets a
 * non-null Action, and when the context's SelectedLoadout changes. It then calls
 * LoadCombatLoadoutSettings. That method copies stored toggles into the context, shows the
 * matching buttons on the combat style bar, and saves all five toggles whenever one of them
 * changes. The handlers share _selectedLoadoutPanel, which is the index of the highlighted
 * rectangle.
 */
using System;
using System.Collections.Generic;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Input;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class CombatView : UserControl
{
    partial void InitializeSelectLoadout()
    {
        // The first draw after Loaded passes animate false, so entering the view places the
        // highlight directly instead of sliding it. Positions come from Bounds.Height, which is
        // read here only after the panel has loaded.
        _oldView._loadoutPanel.Loaded += (_, _) => HighlightSelectedLoadoutTab(animate: false);
        _oldView._loadoutTabs.SelectionChanged += (_, _) => HighlightSelectedLoadoutTab();

        // The item handlers below are attached only if a CombatTabContext is already the
        // DataContext at this point. Items added to these collections later get no handler.
        if (DataContext is CombatTabContext theCtx)
        {
            foreach (var slot in theCtx.RightLoadout.EquipSlots)
            {
                slot.PropertyChanged += (sender, e) =>
                {
                    // This reacts only when Action becomes non-null, and it forces the highlight
                    // to index 1, which is _rectBox2. Setting Action back to null leaves the
                    // current highlight where it is.
                    if (e is { PropertyName: "Action" } && sender is LoadoutEquipSlotViewModel { Action: not null })
                    {
                        _selectedLoadoutPanel = 1;
                        HighlightSelectedLoadoutTab();
                    }
                };
            }
            foreach (var spell in theCtx.RightLoadout.Spells)
            {
                spell.PropertyChanged += (sender, e) =>
                {
                    if (e is { PropertyName: "Action" } && sender is LoadoutEquipSpellViewModel { Action: not null })
                    {
                        _selectedLoadoutPanel = 1;
                        HighlightSelectedLoadoutTab();
                    }
                };
            }

            foreach (var prayer in theCtx.RightLoadout.Prayers)
            {
                prayer.PropertyChanged += (sender, e) =>
                {
                    if (e is { PropertyName: "Action" } && sender is LoadoutEquipPrayerViewModel { Action: not null })
                    {
                        _selectedLoadoutPanel = 1;
                        HighlightSelectedLoadoutTab();
                    }
                };
            }
            // This pushes the current _selectedLoadoutPanel into the panel's SelectedIndex, so the
            // panel and the highlight index start out matching.
            _oldView._loadoutPanel.SelectedIndex = _selectedLoadoutPanel;
        }

        // The trigger is _combatStage changing its DataContext, but the context that gets
        // subscribed is this view's own DataContext.
        _oldView._combatStage.DataContextChanged += (_, _) =>
        {
            if (DataContext is CombatTabContext ctx)
            {
                ctx.PropertyChanged += (_, e) =>
                {
                    if (e is { PropertyName: nameof(CombatTabContext.SelectedLoadout) })
                        HighlightSelectedLoadoutTab();
                };
            }
        };

        // Init Combat Loadout hamburger context from settings
        LoadCombatLoadoutSettings();
    }

    /// <summary>
    /// The border color is updated whenever a context exists. The rectangles and the selector line
    /// are left untouched if _selectedSegmentedControl is null.
    /// </summary>
    private partial void HighlightSelectedLoadoutTab(bool animate = true)
    {
        if (DataContext is not CombatTabContext ctx)
            return;

        // The accent brush marks the Right loadout. Any other loadout gets the inactive brush.
        _oldView._containerBorder.BorderBrush = ctx.SelectedLoadout == Models.EquipmentLoadout.Right
            ? _accentBrush
            : _inactiveBrush;

        var selectedControl = _selectedSegmentedControl;
        if (selectedControl is null)
            return;

        const double padding = 3;
        const double lineThickness = 2;

        // _selectedLoadoutPanel indexes this three-item list. It must be 0, 1 or 2, or the indexer
        // throws.
        var allRects = new List<Rectangle> { _oldView._rectBox1, _oldView._rectBox2, _oldView._rectBox3 };
        // Every row is assumed to have the height of the first rectangle. For example, with
        // itemHeight 40 and panel 1, the active rectangle's top is 1 * 40 + 3 = 43.
        var itemHeight = allRects[0].Bounds.Height;
        var activeRect = allRects[_selectedLoadoutPanel];

        // Position the sliding highlight: Set initial state before making visible.
        // Only animate when the user actively switches tabs, not on view entry.
        var animDuration = animate ? 0.15 : 0;
        // Each call replaces the Canvas.Top transition. A duration of 0 when animate is false
        // makes the rectangle jump instead of ease to its new top.
        foreach (var r in allRects)
        {
            r.Transitions = new Avalonia.Animation.Transitions
            {
                new Avalonia.Animation.DoubleTransition
                {
                    Property = Canvas.TopProperty,
                    Duration = TimeSpan.FromSeconds(animDuration),
                    Easing = new Avalonia.Animation.Easings.QuadraticEaseOut()
                }
            };
        }

        // Only the active rectangle is shown, at full opacity and moved to its row. The others are
        // hidden and made transparent.
        foreach (var r in allRects)
        {
            if (r == activeRect)
            {
                r.Opacity = 1;
                Canvas.SetTop(r, _selectedLoadoutPanel * itemHeight + padding);
                r.IsVisible = true;
            }
            else
            {
                r.Opacity = 0;
                r.IsVisible = false;
            }
        }

        // The loop picks the rectangle by index comparison and applies the same top formula, i *
        // itemHeight + padding, for each one.
        for (var i = 0; i < allRects.Count; i++)
        {
            if (i == _selectedLoadoutPanel)
            {
                allRects[i].Opacity = 1;
                Canvas.SetTop(allRects[i], i * itemHeight + padding);
                allRects[i].IsVisible = true;
            }
            else
            {
                allRects[i].Opacity = 0;
                allRects[i].IsVisible = false;
            }
        }

        // Position and size the line selector with padding
        _oldView._rectSelector.Width = lineThickness;
        // The line height is the selected control's height minus padding at the top and bottom.
        // For example, 36 gives 36 - 3 * 2 = 30, with the line starting 3 units down.
        _oldView._rectSelector.Height = selectedControl.Bounds.Height - padding * 2;
        Canvas.SetLeft(_oldView._rectSelector, 0);
        Canvas.SetTop(_oldView._rectSelector, padding);
        _oldView._rectSelector.IsVisible = true;
    }

    partial void LoadCombatLoadoutSettings()
    {
        // Without a CombatTabContext, nothing is loaded and no save handler is attached.
        if (DataContext is not CombatTabContext ctx)
            return;

        // These assignments happen before the PropertyChanged handler below is attached, so
        // loading the settings does not immediately save them back.
        var settings = Services.CombatSettingsService.LoadCombatLoadout();
        ctx.SwitchPrayerDelayEnabled = settings.SwitchPrayerDelayEnabled;
        ctx.AutoEatEnabled = settings.AutoEatEnabled;
        ctx.AutoPotionEnabled = settings.AutoPotionEnabled;
        ctx.AutoPrayerEnabled = settings.AutoPrayerEnabled;
        ctx.AutoSaveLoadoutEnabled = settings.AutoSaveLoadoutEnabled;

        // Wire property changes to persist and apply to mitigation bar
        ctx.PropertyChanged += (_, e) =>
        {
            // Each case rebuilds the record from all five current values, so any single change
            // saves the full set of toggles. It then shows or hides only the style-bar button that
            // matches the changed toggle.
            switch (e.PropertyName)
            {
                case nameof(CombatTabContext.SwitchPrayerDelayEnabled):
                {
                    var newSettings = new Services.CombatSettingsService.CombatLoadoutSettings(
                        ctx.SwitchPrayerDelayEnabled, ctx.AutoEatEnabled,
                        ctx.AutoPotionEnabled, ctx.AutoPrayerEnabled,
                        ctx.AutoSaveLoadoutEnabled);
                    Services.CombatSettingsService.SaveCombatLoadout(newSettings);
                    ctx.ChildCombatStyleBarViewModel.IsSwitchPrayerVisible = ctx.SwitchPrayerDelayEnabled;
                    break;
                }
                case nameof(CombatTabContext.AutoEatEnabled):
                {
                    var newSettings = new Services.CombatSettingsService.CombatLoadoutSettings(
                        ctx.SwitchPrayerDelayEnabled, ctx.AutoEatEnabled,
                        ctx.AutoPotionEnabled, ctx.AutoPrayerEnabled,
                        ctx.AutoSaveLoadoutEnabled);
                    Services.CombatSettingsService.SaveCombatLoadout(newSettings);
                    ctx.ChildCombatStyleBarViewModel.IsEatVisible = ctx.AutoEatEnabled;
                    break;
                }
                case nameof(CombatTabContext.AutoPotionEnabled):
                {
                    var newSettings = new Services.CombatSettingsService.CombatLoadoutSettings(
                        ctx.SwitchPrayerDelayEnabled, ctx.AutoEatEnabled,
                        ctx.AutoPotionEnabled, ctx.AutoPrayerEnabled,
                        ctx.AutoSaveLoadoutEnabled);
                    Services.CombatSettingsService.SaveCombatLoadout(newSettings);
                    ctx.ChildCombatStyleBarViewModel.IsPotionVisible = ctx.AutoPotionEnabled;
                    break;
                }
                case nameof(CombatTabContext.AutoPrayerEnabled):
                {
                    var newSettings = new Services.CombatSettingsService.CombatLoadoutSettings(
                        ctx.SwitchPrayerDelayEnabled, ctx.AutoEatEnabled,
                        ctx.AutoPotionEnabled, ctx.AutoPrayerEnabled,
                        ctx.AutoSaveLoadoutEnabled);
                    Services.CombatSettingsService.SaveCombatLoadout(newSettings);
                    ctx.ChildCombatStyleBarViewModel.IsPrayerVisible = ctx.AutoPrayerEnabled;
                    break;
                }
                case nameof(CombatTabContext.AutoSaveLoadoutEnabled):
                {
                    var newSettings = new Services.CombatSettingsService.CombatLoadoutSettings(
                        ctx.SwitchPrayerDelayEnabled, ctx.AutoEatEnabled,
                        ctx.AutoPotionEnabled, ctx.AutoPrayerEnabled,
                        ctx.AutoSaveLoadoutEnabled);
                    Services.CombatSettingsService.SaveCombatLoadout(newSettings);
                    ctx.ChildCombatStyleBarViewModel.IsAutoSaveLoadoutVisible = ctx.AutoSaveLoadoutEnabled;
                    break;
                }
            }
        };

        // Apply initial visibility to mitigation bar
        ctx.ChildCombatStyleBarViewModel.IsSwitchPrayerVisible = ctx.SwitchPrayerDelayEnabled;
        // Visibility is set here directly because the handler above only runs on later changes.
        // Without these lines the bar would not match the loaded settings at start.
        ctx.ChildCombatStyleBarViewModel.IsEatVisible = ctx.AutoEatEnabled;
        ctx.ChildCombatStyleBarViewModel.IsPotionVisible = ctx.AutoPotionEnabled;
        ctx.ChildCombatStyleBarViewModel.IsPrayerVisible = ctx.AutoPrayerEnabled;
        ctx.ChildCombatStyleBarViewModel.IsAutoSaveLoadoutVisible = ctx.AutoSaveLoadoutEnabled;
    }
}
