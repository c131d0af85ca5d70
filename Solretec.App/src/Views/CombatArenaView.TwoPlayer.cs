/*
 * Builds the combat arena view and, in code, the drop chip templates it hands out. When the view
 * is resized, its new size is passed to the CombatArenaViewModel's CanvasSize, but only within a
 * width guard. For each drop item, the chip template builds a rounded pill holding an icon circle,
 * a name and an amount. Every part gets its content, visibility and opacity through bindings to
 * the item's data context, so the chip holds no state of its own.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Solretec.App.ViewModels;
using Solretec.App.Shared.Lockers;
using Solretec.Core.Donuwyn;

namespace Solretec.App.Views;

public partial class CombatArenaView : UserControl
{
    public CombatArenaView()
    {
        // Loads the markup-defined content of the view; it must run before the view is used.
        InitializeComponent();
    }

    protected override void OnSizeChanged(SizeChangedEventArgs e)
    {
        base.OnSizeChanged(e);

        // The new size is pushed only while its width is strictly between 1 and 4000.
        if (DataContext is CombatArenaViewModel vm && e.NewSize.Width is > 1 and < 4000)
            vm.CanvasSize = e.NewSize;
    }

    /// <summary>
    /// Each time the template is applied, it calls BuildDropChip with that template's name scope,
    /// so every item gets its own new control tree.
    /// </summary>
    private FuncDataTemplate<object> CreateDropChipTemplate() =>
        new((_, scope) => BuildDropChip(scope));

    /// <summary>
    /// Lays the chips out left to right with an 8 pixel gap between them.
    /// </summary>
    private static FuncTemplate<Panel?> CreateDropChipsPanelTemplate() =>
        new(() => new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 8
        });

    private Control BuildDropChip(INameScope scope)
    {
        // Each FindResource result is cast with as, so a missing or non-brush resource leaves that
        // brush null rather than throwing.
        var chip = new Border
        {
            Background = this.FindResource("SolretecCardBrush") as IBrush,
            BorderBrush = this.FindResource("SolretecBorderBrush") as IBrush,
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(20),
            Padding = new Thickness(5, 4, 10, 4)
        };
        // These bindings resolve against the drop item, which lets the view model fade or hide a
        // single chip.
        chip.Bind(Visual.OpacityProperty, new Binding("ChipOpacity"));
        chip.Bind(Visual.IsVisibleProperty, new Binding("IsChipVisible"));

        var row = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 6
        };
        chip.Child = row;

        var iconBackground = new Border
        {
            Width = 20,
            Height = 20,
            CornerRadius = new CornerRadius(10),
            Background = this.FindResource("SolretecIconBgBrush") as IBrush
        };
        row.Children.Add(iconBackground);

        var iconPanel = new Panel();
        // The Panel stacks the image and the fallback glyph in the same 20 by 20 circle; HasIcon
        // and ShowIconFallback decide which one is visible.
        iconBackground.Child = iconPanel;

        var icon = new Image
        {
            Stretch = Stretch.Uniform,
            Margin = new Thickness(2)
        };
        icon.Bind(Image.SourceProperty, new Binding("IconImage"));
        icon.Bind(Visual.IsVisibleProperty, new Binding("HasIcon"));
        RenderOptions.SetBitmapInterpolationMode(icon, BitmapInterpolationMode.HighQuality);
        iconPanel.Children.Add(icon);

        var fallbackText = new TextBlock
        {
            Name = "DropChipFallbackText",
            Text = "❔",
            FontSize = 9,
            Foreground = this.FindResource("SolretecLabelBrush") as IBrush,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center
        };
        // Registering the name in the template scope lets it be looked up by name from the applied
        // template.
        scope.Register("DropChipFallbackText", fallbackText);
        fallbackText.Bind(Visual.IsVisibleProperty, new Binding("ShowIconFallback"));
        iconPanel.Children.Add(fallbackText);

        var nameText = new TextBlock
        {
            Name = "DropChipNameText",
            FontSize = 11.5,
            Foreground = this.FindResource("SolretecTextMutedBrush") as IBrush,
            VerticalAlignment = VerticalAlignment.Center
        };
        scope.Register("DropChipNameText", nameText);
        nameText.Bind(TextBlock.TextProperty, new Binding("DisplayName"));
        row.Children.Add(nameText);

        var amountText = new TextBlock
        {
            Name = "DropChipAmountText",
            FontSize = 11.5,
            FontWeight = FontWeight.Bold,
            Foreground = this.FindResource("SolretecAccentBrush") as IBrush,
            VerticalAlignment = VerticalAlignment.Center
        };
        scope.Register("DropChipAmountText", amountText);
        // The amount uses the accent brush and bold weight to set it apart from the muted name
        // text.
        amountText.Bind(TextBlock.TextProperty, new Binding("AmountText"));
        row.Children.Add(amountText);

        return chip;
    }
}
