/*
 * Builds Avalonia controls in code for the arena view: stat rows pairing a label with a value,
 * preset chips made of a select button and a delete button, and two plain panels. No binding names
 * a source, so each one resolves against the DataContext of the control it sits on. Stat items
 * therefore need Label and Value, and preset items need Name, SelectCommand, IsActive, CanDelete
 * and DeleteCommand. Brushes and the delete-button theme are looked up by resource key, and the
 * `as` cast leaves them null when nothing matches.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Styling;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using Solretec.Core.Definitions;
using Solretec.Core.Configuration;
using Solretec.Core.Simulation;
using Solretec.Core.Fighters;

namespace Solretec.App.Views;

public partial class CombatArenaView : UserControl
{
  public CombatArenaView()
  {
    AvaloniaXamlLoader.Load(this);
  }

  private Control BuildStatRow()
  {
    // The star column takes all width the auto-sized value column leaves, so the value sits at the
    // right edge; the 6-pixel left margin indents each row.
    var grid = new Grid
    {
      ColumnDefinitions = new ColumnDefinitions
      {
        new ColumnDefinition(new GridLength(1, GridUnitType.Star)),
        new ColumnDefinition(new GridLength(0, GridUnitType.Auto)),
      },
      Margin = new Thickness(6, 1, 0, 1),
    };

    var label = new TextBlock { FontSize = 10.5 };
    Grid.SetColumn(label, 0);
    label.Bind(TextBlock.TextProperty, new Binding("Label"));
    label.Foreground = this.FindResource("SolretecLabelBrush") as IBrush;
    grid.Children.Add(label);

    var value = new TextBlock { FontSize = 10.5 };
    Grid.SetColumn(value, 1);
    value.Bind(TextBlock.TextProperty, new Binding("Value"));
    value.Foreground = this.FindResource("SolretecTextMutedBrush") as IBrush;
    grid.Children.Add(value);

    return grid;
  }

  private Panel BuildChipWrapPanel()
  {
    return new WrapPanel();
  }

  private Control BuildPresetChip()
  {
    var panel = new StackPanel
    {
      Orientation = Orientation.Horizontal,
      Spacing = 0,
      Margin = new Thickness(0, 0, 4, 4),
    };

    var chip = new Button();
    chip.Bind(ContentControl.ContentProperty, new Binding("Name"));
    chip.Bind(Button.CommandProperty, new Binding("SelectCommand"));
    chip.Classes.Add("stylechip");
    // Adds the "active" style class while IsActive is true and removes it when false, letting chip
    // styles mark the current preset.
    chip.BindClass("active", new Binding("IsActive"), null!);
    // Zero margin keeps the chip flush with its delete button; spacing between chips comes from
    // the outer panel's 4-pixel right and bottom margin.
    chip.Margin = new Thickness(0);
    panel.Children.Add(chip);

    var deleteButton = new Button
    {
      Content = "✕",
      FontSize = 9,
      Width = 18,
      Height = 18,
      Margin = new Thickness(2, 0, 0, 0),
    };
    deleteButton.Theme = this.FindResource("IconGlyphButtonTheme") as ControlTheme;
    // Whether the last preset can be deleted depends on the CanDelete value, since this view only
    // hides the button.
    deleteButton.Bind(Visual.IsVisibleProperty, new Binding("CanDelete"));
    deleteButton.Bind(Button.CommandProperty, new Binding("DeleteCommand"));
    ToolTip.SetTip(deleteButton, "Delete this preset (at least one must remain)");
    panel.Children.Add(deleteButton);

    return panel;
  }

  private Panel BuildSpacedStackPanel()
  {
    var panel = new StackPanel();
    // Template priority ranks below a local value, so a Spacing set directly on the panel later
    // replaces this 5-pixel default.
    panel.SetValue(StackPanel.SpacingProperty, 5d, BindingPriority.Template);
    return panel;
  }
}
