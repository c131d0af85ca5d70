/*
 * Builds in code the Avalonia templates for the combat arena view's stat rows and style chips,
 * plus wrapping and stacking items-panel factories. Each data template creates new controls and
 * binds them by property name to the item in its data context, so items need Label, ValueText,
 * Progress and BarBrush, or Name, SelectCommand and IsActive. Text and track colors come from
 * theme resources and update when those resources change.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Threading;
using Solretec.Foundry.ViewModels;
using Solretec.Core;
using Solretec.Foundry;
using Solretec.App;
using Solretec.App.Cli;
using Solretec.App.Components;
using Solretec.App.Shared;
using Avalonia.Interactivity;
using System;
using System.Collections.Concurrent;
using System.Text.Json;

namespace Solretec.App.Views;

public partial class CombatArenaView : UserControl
{
    private enum CombatArenaTextSectionKind
    {
        Message,
        ToolResult,
        Reasoning
    }

    private static FuncDataTemplate<object> CreateStatRowTemplate()
    {
        return new FuncDataTemplate<object>((_, _) =>
        {
            var row = new StackPanel { Margin = new Thickness(0, 3, 0, 3) };

            // The label's star column takes the leftover width, and the Auto column keeps the
            // value at the right edge, sized to its text.
            var header = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };
            row.Children.Add(header);

            var label = new TextBlock { FontSize = 11 };
            header.Children.Add(label);
            Grid.SetColumn(label, 0);
            label.Bind(TextBlock.TextProperty, new Binding("Label"));
            label.Bind(TextBlock.ForegroundProperty, label.GetResourceObservable("SolretecTextMutedBrush"));

            var value = new TextBlock { FontSize = 11, FontWeight = FontWeight.Bold };
            header.Children.Add(value);
            Grid.SetColumn(value, 1);
            value.Bind(TextBlock.TextProperty, new Binding("ValueText"));
            value.Bind(TextBlock.ForegroundProperty, value.GetResourceObservable("SolretecTextBrush"));

            // With Maximum set to 1, Progress is read as a fraction: 0.75 fills three quarters of
            // the bar.
            var bar = new ProgressBar
            {
                Maximum = 1,
                Height = 6,
                CornerRadius = new CornerRadius(3),
                Margin = new Thickness(0, 2, 0, 0)
            };
            row.Children.Add(bar);
            bar.Bind(ProgressBar.ValueProperty, new Binding("Progress"));
            bar.Bind(ProgressBar.ForegroundProperty, new Binding("BarBrush"));
            bar.Bind(ProgressBar.BackgroundProperty, bar.GetResourceObservable("SolretecIconBgBrush"));

            return row;
        });
    }

    private static FuncTemplate<Panel?> CreateWrapItemsPanel()
    {
        // Chips flow onto a new line when the row runs out of width.
        return new FuncTemplate<Panel?>(() => new WrapPanel());
    }

    private static FuncDataTemplate<object> CreateStyleChipTemplate()
    {
        return new FuncDataTemplate<object>((_, _) =>
        {
            var chip = new Button();
            chip.Bind(Button.ContentProperty, new Binding("Name"));
            chip.Bind(Button.CommandProperty, new Binding("SelectCommand"));
            chip.Classes.Add("stylechip");
            // The "active" class is toggled by IsActive, so "stylechip" styles can mark the
            // selected chip.
            chip.BindClass("active", new Binding("IsActive"), null!);
            return chip;
        });
    }

    private static FuncTemplate<Panel?> CreateStackItemsPanel()
    {
        // Stacked items get 4 units of space between them.
        return new FuncTemplate<Panel?>(() => new StackPanel { Spacing = 4 });
    }
}
