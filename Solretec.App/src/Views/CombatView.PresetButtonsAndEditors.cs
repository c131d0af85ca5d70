/*
 * Builds Avalonia controls in code for presets: a chip button that shows a preset's name and runs
 * its command, an editor row for renaming or removing a preset, and a vertical panel to hold them.
 * Every binding uses a relative path, so each control reads its values from whatever data context
 * it is placed under. Themes are looked up by key, first in this view's resources and then in the
 * application's.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Styling;

namespace Solretec.App.Views;

public partial class CombatView : UserControl
{
    private Control BuildPresetButton()
    {
        var presetButton = new Button();
        presetButton.Bind(ContentControl.ContentProperty, new Binding("Name"));
        presetButton.Bind(Button.CommandProperty, new Binding("Command"));
        // The "active" class is toggled from Active so the chip theme can highlight the
        // active preset.
        presetButton.BindClass("active", new Binding("Active"), null);
        presetButton.Theme = FindTheme("StyleChipButtonTheme");
        return presetButton;
    }

    private Control BuildPresetEditor()
    {
        var presetsListGrid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("*,Auto"),
        };
        // The whole editor row is visible only while the bound preset is Active.
        presetsListGrid.Bind(Visual.IsVisibleProperty, new Binding("Active"));

        var presetsListNameBox = new TextBox();
        presetsListGrid.Children.Add(presetsListNameBox);
        Grid.SetColumn(presetsListNameBox, 0);
        // TwoWay writes typed text back to Name, which the preset button's content also binds to.
        presetsListNameBox.Bind(TextBox.TextProperty, new Binding("Name") { Mode = BindingMode.TwoWay });
        presetsListNameBox.FontSize = 10.5d;
        presetsListNameBox.Padding = new Thickness(6d, 3d, 6d, 3d);
        presetsListNameBox.PlaceholderText = "Preset name";

        var presetsListRemoveButton = new Button();
        presetsListGrid.Children.Add(presetsListRemoveButton);
        Grid.SetColumn(presetsListRemoveButton, 1);
        presetsListRemoveButton.Content = "✕ Remove";
        presetsListRemoveButton.FontSize = 10d;
        presetsListRemoveButton.Margin = new Thickness(6d, 0d, 0d, 0d);
        presetsListRemoveButton.Theme = FindTheme("IconGlyphButtonTheme");
        presetsListRemoveButton.Padding = new Thickness(8d, 3d, 8d, 3d);
        // Visibility and the delete command are bound separately, so the button disappears
        // whenever CanDelete is false.
        presetsListRemoveButton.Bind(Visual.IsVisibleProperty, new Binding("CanDelete"));
        presetsListRemoveButton.Bind(Button.CommandProperty, new Binding("DeleteCommand"));
        ToolTip.SetTip(presetsListRemoveButton, "Delete this preset (at least one must remain)");

        return presetsListGrid;
    }

    private static Panel BuildPresetsPanel()
    {
        return new StackPanel
        {
            Spacing = 5d,
        };
    }

    private ControlTheme? FindTheme(string key)
    {
        // Yields null when the key is in neither resource scope or the found resource is not a
        // ControlTheme.
        return (this.FindResource(key) ?? Application.Current?.FindResource(key)) as ControlTheme;
    }
}
