/*
 * Builds in code the visual for one wiki entry link: a borderless button with the entry's icon and
 * name, then a "+" shown only when the entry's HasNext is true.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;

namespace Solretec.App.Views;

public partial class WikiView : UserControl
{
    /// <summary>
    /// Each call returns a new tree whose bindings read Description, EntryId, Icon, Name and
    /// HasNext from the item used as DataContext.
    /// </summary>
    private static Control BuildEntryLinkTemplate()
    {
        var root = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 2,
            VerticalAlignment = VerticalAlignment.Center
        };

        var button = new Button
        {
            Background = Brushes.Transparent,
            BorderThickness = new Thickness(0),
            Padding = new Thickness(4),
            Cursor = new Cursor(StandardCursorType.Hand)
        };
        button.Bind(ToolTip.TipProperty, new Binding("Description"));
        // The template's DataContext is the entry, so the command is reached through the enclosing
        // WikiView.
        button.Bind(Button.CommandProperty, new Binding("DataContext.OpenEntryCommand") { RelativeSource = new(RelativeSourceMode.FindAncestor) { AncestorType = typeof(WikiView) } });
        // The bound EntryId becomes the command's argument, so the entry is opened by its id.
        button.Bind(Button.CommandParameterProperty, new Binding("EntryId"));
        root.Children.Add(button);

        // Icon and name sit inside the button so both form one click target, while the "+" is
        // added to root outside it.
        var content = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 6,
            VerticalAlignment = VerticalAlignment.Center
        };
        button.Content = content;

        var icon = new Image
        {
            Width = 32,
            Height = 32,
            Stretch = Stretch.Uniform
        };
        icon.Bind(Image.SourceProperty, new Binding("Icon"));
        // High-quality interpolation smooths the icon when Uniform stretch scales it into the 32
        // by 32 box.
        RenderOptions.SetBitmapInterpolationMode(icon, BitmapInterpolationMode.HighQuality);
        content.Children.Add(icon);

        var nameText = new TextBlock
        {
            VerticalAlignment = VerticalAlignment.Center,
            FontSize = 14
        };
        nameText.Bind(TextBlock.TextProperty, new Binding("Name"));
        // A resource observable, not a one-time lookup, so the brush follows later changes to the
        // resource.
        nameText.Bind(TextBlock.ForegroundProperty, nameText.GetResourceObservable("SolretecTextBrush"));
        content.Children.Add(nameText);

        var plusText = new TextBlock
        {
            Text = "+",
            VerticalAlignment = VerticalAlignment.Center,
            FontSize = 14,
            Margin = new Thickness(2, 0, 2, 0)
        };
        // When HasNext is false the "+" is hidden and takes no space.
        plusText.Bind(Visual.IsVisibleProperty, new Binding("HasNext"));
        plusText.Bind(TextBlock.ForegroundProperty, plusText.GetResourceObservable("SolretecTextMutedBrush"));
        root.Children.Add(plusText);

        return root;
    }
}
