/*
 * Builds in code the visual tree for one protection prayer row of CombatView, plus an empty panel
 * for stacking rows. Every displayed value comes from a binding path resolved against the
 * DataContext that the controls inherit from the root border. The row object therefore needs
 * LoadoutHint, CommandLoadout, IsLocked, IsActive, IsDesired, SlotIcon, HasIcon, Slot.DisplayName,
 * WarningText and HasWarning. Theme brushes are read through resource observables, so they update
 * when those resources change.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Media.Imaging;

namespace Solretec.App.Views
{
    public partial class CombatView : UserControl
    {
        // Row template for a single protection prayer slot: icon, name and state markers.
        private static Border BuildPrayerSlot()
        {
            var root = new Border
            {
                Background = new ImmutableSolidColorBrush(0x00FFFFFFu)
            };
            // The hint is set on the outer border, not on the button inside it.
            root.Bind(ToolTip.TipProperty, new Binding("LoadoutHint"));

            var button = new Button();
            root.Child = button;
            button.Bind(Button.CommandProperty, new Binding("CommandLoadout"));
            // The "!" prefix negates the bound value, so the row is disabled while the bound
            // IsLocked is true.
            button.Bind(Button.IsEnabledProperty, new Binding("!IsLocked"));
            button.Classes.Add("loadout-prayerrow");
            // BindClass adds the "active" style class while IsActive is true and removes it
            // otherwise, so styles can target the loadout-prayerrow and active classes together.
            button.BindClass("active", new Binding("IsActive"), null);
            button.BindClass("desired", new Binding("IsDesired"), null);

            var grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto")
            };
            button.Content = grid;

            var iconBorder = new Border
            {
                Width = 20,
                Height = 20,
                CornerRadius = new CornerRadius(10)
            };
            grid.Children.Add(iconBorder);
            Grid.SetColumn(iconBorder, 0);
            iconBorder.Bind(Border.BackgroundProperty, iconBorder.GetResourceObservable("SolretecIconBgBrush"));

            // The icon and the fallback glyph overlap in this panel, and only one shows at a time
            // because they bind to HasIcon and !HasIcon.
            var iconPanel = new Panel();
            iconBorder.Child = iconPanel;

            var icon = new Image
            {
                Stretch = Stretch.Uniform,
                Margin = new Thickness(3)
            };
            iconPanel.Children.Add(icon);
            icon.Bind(Image.SourceProperty, new Binding("SlotIcon"));
            icon.Bind(Visual.IsVisibleProperty, new Binding("HasIcon"));
            // The image is scaled to fit the 20 by 20 circle minus a 3 px margin on each side,
            // which is a 14 by 14 area, so high quality interpolation is set for the downscale.
            RenderOptions.SetBitmapInterpolationMode(icon, BitmapInterpolationMode.HighQuality);

            var fallbackGlyph = new TextBlock
            {
                Text = "🙏",
                FontSize = 9,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            iconPanel.Children.Add(fallbackGlyph);
            fallbackGlyph.Bind(Visual.IsVisibleProperty, new Binding("!HasIcon"));

            var nameText = new TextBlock
            {
                FontSize = 10.5,
                Margin = new Thickness(6, 0, 6, 0),
                VerticalAlignment = VerticalAlignment.Center,
                TextTrimming = TextTrimming.CharacterEllipsis
            };
            grid.Children.Add(nameText);
            Grid.SetColumn(nameText, 1);
            nameText.Bind(TextBlock.TextProperty, new Binding("Slot.DisplayName"));

            var activeText = new TextBlock
            {
                Text = "ON",
                FontSize = 9,
                FontWeight = FontWeight.Bold,
                VerticalAlignment = VerticalAlignment.Center
            };
            grid.Children.Add(activeText);
            // The ON, DEFAULT and warning markers all share column 2, and each one's visibility is
            // bound to its own property.
            Grid.SetColumn(activeText, 2);
            activeText.Bind(Visual.IsVisibleProperty, new Binding("IsActive"));
            activeText.Bind(TextBlock.ForegroundProperty, activeText.GetResourceObservable("SolretecAccentBrush"));

            var defaultText = new TextBlock
            {
                Text = "DEFAULT",
                FontSize = 9,
                FontWeight = FontWeight.Bold,
                VerticalAlignment = VerticalAlignment.Center
            };
            grid.Children.Add(defaultText);
            Grid.SetColumn(defaultText, 2);
            defaultText.Bind(Visual.IsVisibleProperty, new Binding("IsDesired"));
            defaultText.Bind(TextBlock.ForegroundProperty, defaultText.GetResourceObservable("SolretecTextMutedBrush"));

            // MaxWidth with wrapping makes a long warning break onto more lines, so it does not
            // widen the Auto column and squeeze the name.
            var warningText = new TextBlock
            {
                FontSize = 9,
                FontWeight = FontWeight.Bold,
                Foreground = new ImmutableSolidColorBrush(0xFFFF8A80u),
                VerticalAlignment = VerticalAlignment.Center,
                TextWrapping = TextWrapping.Wrap,
                MaxWidth = 90,
                TextAlignment = TextAlignment.Right
            };
            grid.Children.Add(warningText);
            Grid.SetColumn(warningText, 2);
            warningText.Bind(TextBlock.TextProperty, new Binding("WarningText"));
            warningText.Bind(Visual.IsVisibleProperty, new Binding("HasWarning"));

            return root;
        }

        private static StackPanel BuildSlotList()
        {
            // Returns only an empty vertical panel with 4 px between rows. Rows are added
            // elsewhere.
            return new StackPanel
            {
                Spacing = 4
            };
        }
    }
}
