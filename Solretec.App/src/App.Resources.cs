/*
 * Supplies the factories behind the application's resources: solid colour brushes, a font family,
 * the sidebar item template, and control themes for Button, ListBoxItem and ScrollBar. The themes
 * fetch brushes through Resource, which reads Application.Current while the theme is being built.
 * Each brush a theme uses must therefore be resolvable by then, and the value found is fixed into
 * the Setter. Four Button themes share CreateFlatButtonTemplate, a Border named PART_Border around
 * a ContentPresenter, and the two ListBoxItem themes share ItemPresenter. Nested styles change
 * border colours, backgrounds or opacity for pointerover, pressed, selected, disabled and "active"
 * states. The scroll bar theme replaces the standard parts with a Track whose thumb is a rounded
 * Border.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;

namespace Solretec.App;

/// <summary>The bodies of the resources that Initialize registers (App.Startup.cs).</summary>
public partial class App
{
    /// <summary>
    /// ImmutableSolidColorBrush takes the colour as one ARGB value. Every brush in this group has
    /// an alpha byte of FF and is fully opaque. Each factory call creates a new brush, and
    /// immutability lets controls share it.
    /// </summary>
    private static object? BuildSolretecBgBrush(IServiceProvider? sp) => new ImmutableSolidColorBrush(0xFF100E12);
    private static object? BuildSolretecPanelBrush(IServiceProvider? sp) => new ImmutableSolidColorBrush(0xFF16131A);
    private static object? BuildSolretecCardBrush(IServiceProvider? sp) => new ImmutableSolidColorBrush(0xFF1C171F);
    private static object? BuildSolretecIconBgBrush(IServiceProvider? sp) => new ImmutableSolidColorBrush(0xFF221E26);
    private static object? BuildSolretecBorderBrush(IServiceProvider? sp) => new ImmutableSolidColorBrush(0xFF2E2630);
    private static object? BuildSolretecBorderAccentBrush(IServiceProvider? sp) => new ImmutableSolidColorBrush(0xFF6B3A52);
    /// <summary>
    /// The sidebar theme reuses this colour with alpha bytes 0x0F and 0x1E, roughly 6% and 12%
    /// opacity, for its hover and selected fills.
    /// </summary>
    private static object? BuildSolretecAccentBrush(IServiceProvider? sp) => new ImmutableSolidColorBrush(0xFFED93B1);
    private static object? BuildSolretecGoldBrush(IServiceProvider? sp) => new ImmutableSolidColorBrush(0xFFE0B15C);
    private static object? BuildSolretecTextBrush(IServiceProvider? sp) => new ImmutableSolidColorBrush(0xFFF1EFE8);
    private static object? BuildSolretecTextMutedBrush(IServiceProvider? sp) => new ImmutableSolidColorBrush(0xFF8A7A82);
    private static object? BuildSolretecLabelBrush(IServiceProvider? sp) => new ImmutableSolidColorBrush(0xFF5C4450);

    // No font file ships: a plain family name falls back to the default font.
    private static object? BuildCinzelDecorative(IServiceProvider? sp) => new FontFamily("Cinzel Decorative");

    /// <summary>
    /// Delegates to SidebarItemTemplate and passes the service provider through unchanged.
    /// </summary>
    private static object? BuildSidebarItemTemplate(IServiceProvider? sp) => SidebarItemTemplate.BuildSidebarItemTemplate(sp);

    // The three card templates are in App.Cards.cs.

    private static object? BuildCardButtonTheme(IServiceProvider? sp) => CreateFlatButtonTheme();

    /// <summary>
    /// A corner radius of 22 is half the 44-pixel side, so the button is drawn as a circle.
    /// "active" has no colon, so it is a plain style class that code must add to the button's
    /// Classes to get the accent border that pointerover also gives.
    /// </summary>
    private static object? BuildAvatarButtonTheme(IServiceProvider? sp) => new ControlTheme(typeof(Button))
    {
        Setters =
        {
            new Setter(TemplatedControl.PaddingProperty, new Thickness(0)),
            new Setter(TemplatedControl.BackgroundProperty, Resource("SolretecIconBgBrush")),
            new Setter(TemplatedControl.BorderBrushProperty, Resource("SolretecBorderBrush")),
            new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1.5)),
            new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(22)),
            new Setter(Layoutable.WidthProperty, 44d),
            new Setter(Layoutable.HeightProperty, 44d),
            new Setter(InputElement.CursorProperty, new Cursor(StandardCursorType.Hand)),
            new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<Button>(CreateFlatButtonTemplate)),
        },
        Children =
        {
            new Style(x => x.Nesting().Class(":pointerover")) { Setters = { new Setter(TemplatedControl.BorderBrushProperty, Resource("SolretecAccentBrush")) } },
            new Style(x => x.Nesting().Class("active")) { Setters = { new Setter(TemplatedControl.BorderBrushProperty, Resource("SolretecAccentBrush")) } },
            new Style(x => x.Nesting().Class(":disabled")) { Setters = { new Setter(Visual.OpacityProperty, 0.5) } },
        },
    };

    /// <summary>
    /// The link theme has no background, border or padding, so only the content shows. Its
    /// foreground turns from accent to text colour on hover. Content that sets its own Foreground,
    /// such as the card title or the ingredient names, keeps its colour, because a local value
    /// takes precedence over the inherited one.
    /// </summary>
    private static object? BuildInlineLinkButtonTheme(IServiceProvider? sp) => new ControlTheme(typeof(Button))
    {
        Setters =
        {
            new Setter(TemplatedControl.PaddingProperty, new Thickness(0)),
            new Setter(TemplatedControl.BackgroundProperty, Brushes.Transparent),
            new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
            new Setter(TemplatedControl.ForegroundProperty, Resource("SolretecAccentBrush")),
            new Setter(InputElement.CursorProperty, new Cursor(StandardCursorType.Hand)),
            new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<Button>(CreateFlatButtonTemplate)),
        },
        Children =
        {
            new Style(x => x.Nesting().Class(":pointerover")) { Setters = { new Setter(TemplatedControl.ForegroundProperty, Resource("SolretecTextBrush")) } },
            new Style(x => x.Nesting().Class(":disabled")) { Setters = { new Setter(Visual.OpacityProperty, 0.5) } },
        },
    };

    /// <summary>
    /// The primary button reverses the palette, with the accent as background and the page
    /// background colour as text. Hover lowers the whole button's opacity to 0.85 instead of
    /// changing either colour.
    /// </summary>
    private static object? BuildPrimaryButtonTheme(IServiceProvider? sp) => new ControlTheme(typeof(Button))
    {
        Setters =
        {
            new Setter(TemplatedControl.BackgroundProperty, Resource("SolretecAccentBrush")),
            new Setter(TemplatedControl.ForegroundProperty, Resource("SolretecBgBrush")),
            new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
            new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(6)),
            new Setter(InputElement.CursorProperty, new Cursor(StandardCursorType.Hand)),
            new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<Button>(CreateFlatButtonTemplate)),
        },
        Children =
        {
            new Style(x => x.Nesting().Class(":pointerover")) { Setters = { new Setter(Visual.OpacityProperty, 0.85) } },
        },
    };

    /// <summary>Cards in a list (Shop, Combat): a bordered card that lights up when hovered or selected.</summary>
    private static object? BuildCardItemTheme(IServiceProvider? sp) => new ControlTheme(typeof(ListBoxItem))
    {
        Setters =
        {
            new Setter(TemplatedControl.PaddingProperty, new Thickness(0)),
            new Setter(Layoutable.MarginProperty, new Thickness(6)),
            new Setter(TemplatedControl.BackgroundProperty, Resource("SolretecCardBrush")),
            new Setter(TemplatedControl.BorderBrushProperty, Resource("SolretecBorderBrush")),
            new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
            new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
            new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<ListBoxItem>((item, scope) => new Border
            {
                [!Border.BackgroundProperty] = new TemplateBinding(TemplatedControl.BackgroundProperty),
                [!Border.BorderBrushProperty] = new TemplateBinding(TemplatedControl.BorderBrushProperty),
                [!Border.BorderThicknessProperty] = new TemplateBinding(TemplatedControl.BorderThicknessProperty),
                [!Border.CornerRadiusProperty] = new TemplateBinding(TemplatedControl.CornerRadiusProperty),
                Child = ItemPresenter(scope),
            })),
        },
        Children =
        {
            new Style(x => x.Nesting().Class(":pointerover")) { Setters = { new Setter(TemplatedControl.BorderBrushProperty, Resource("SolretecBorderAccentBrush")) } },
            new Style(x => x.Nesting().Class(":selected")) { Setters = { new Setter(TemplatedControl.BorderBrushProperty, Resource("SolretecAccentBrush")) } },
        },
    };

    /// <summary>The sidebar rows: a faint fill when hovered, a stronger one and an accent bar on the left when selected.</summary>
    private static object? BuildSidebarItemTheme(IServiceProvider? sp) => new ControlTheme(typeof(ListBoxItem))
    {
        Setters =
        {
            new Setter(TemplatedControl.PaddingProperty, new Thickness(0)),
            new Setter(TemplatedControl.BackgroundProperty, Brushes.Transparent),
            new Setter(InputElement.CursorProperty, new Cursor(StandardCursorType.Hand)),
            new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<ListBoxItem>((item, scope) => new Panel
            {
                Children =
                {
                    new Border
                    {
                        // The theme's nested styles find this Border by its name, PART_Bg, to swap
                        // its background on hover and selection, and find the 2-pixel PART_Bar by
                        // name to show it only when the row is selected. Renaming either part
                        // detaches those styles. Both Borders share one Panel, so the bar is drawn
                        // over the left edge of the background.
                        Name = "PART_Bg",
                        Padding = new Thickness(14, 7),
                        [!Border.BackgroundProperty] = new TemplateBinding(TemplatedControl.BackgroundProperty),
                        Child = ItemPresenter(scope),
                    }.RegisterInNameScope(scope),
                    new Border
                    {
                        Name = "PART_Bar",
                        Width = 2,
                        HorizontalAlignment = HorizontalAlignment.Left,
                        Background = Resource("SolretecAccentBrush") as IBrush,
                    }.RegisterInNameScope(scope),
                },
            })),
        },
        Children =
        {
            new Style(x => x.Nesting().Template().OfType<Border>().Name("PART_Bar")) { Setters = { new Setter(Visual.IsVisibleProperty, false) } },
            new Style(x => x.Nesting().Class(":pointerover").Template().OfType<Border>().Name("PART_Bg")) { Setters = { new Setter(Border.BackgroundProperty, new ImmutableSolidColorBrush(0x0FED93B1)) } },
            new Style(x => x.Nesting().Class(":selected").Template().OfType<Border>().Name("PART_Bg")) { Setters = { new Setter(Border.BackgroundProperty, new ImmutableSolidColorBrush(0x1EED93B1)) } },
            new Style(x => x.Nesting().Class(":selected").Template().OfType<Border>().Name("PART_Bar")) { Setters = { new Setter(Visual.IsVisibleProperty, true) } },
        },
    };

    /// <summary>A 6 px scroll bar: a rounded thumb on an empty track, no arrow buttons.</summary>
    private static object? BuildThinScrollBarTheme(IServiceProvider? sp) => new ControlTheme(typeof(ScrollBar))
    {
        Setters =
        {
            new Setter(TemplatedControl.BackgroundProperty, Brushes.Transparent),
            new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<ScrollBar>((bar, scope) => new Track
            {
                Name = "PART_Track",
                [!Track.MinimumProperty] = new TemplateBinding(RangeBase.MinimumProperty),
                [!Track.MaximumProperty] = new TemplateBinding(RangeBase.MaximumProperty),
                [!Track.ValueProperty] = new TemplateBinding(RangeBase.ValueProperty) { Mode = BindingMode.TwoWay },
                [!Track.ViewportSizeProperty] = new TemplateBinding(ScrollBar.ViewportSizeProperty),
                [!Track.OrientationProperty] = new TemplateBinding(ScrollBar.OrientationProperty),
                Thumb = new Thumb
                {
                    Name = "thumb",
                    Template = new FuncControlTemplate<Thumb>((thumb, _) => new Border
                    {
                        CornerRadius = new CornerRadius(3),
                        [!Border.BackgroundProperty] = new TemplateBinding(TemplatedControl.BackgroundProperty),
                    }),
                },
            }.RegisterInNameScope(scope))),
        },
        Children =
        {
            new Style(x => x.Nesting().Class(":vertical")) { Setters = { new Setter(Layoutable.WidthProperty, 6d), new Setter(Layoutable.MinWidthProperty, 6d) } },
            new Style(x => x.Nesting().Class(":vertical").Template().OfType<Track>().Name("PART_Track")) { Setters = { new Setter(Track.IsDirectionReversedProperty, true) } },
            new Style(x => x.Nesting().Class(":horizontal")) { Setters = { new Setter(Layoutable.HeightProperty, 6d), new Setter(Layoutable.MinHeightProperty, 6d) } },
            new Style(x => x.Nesting().Template().OfType<Thumb>().Name("thumb")) { Setters = { new Setter(TemplatedControl.BackgroundProperty, Resource("SolretecBorderBrush")) } },
            new Style(x => x.Nesting().Template().OfType<Thumb>().Name("thumb").Class(":pointerover")) { Setters = { new Setter(TemplatedControl.BackgroundProperty, Resource("SolretecBorderAccentBrush")) } },
        },
    };

    /// <summary>
    /// Reads Application.Current at call time. The value found is stored in the Setter once, so a
    /// resource replaced later does not reach a theme that was already built.
    /// </summary>
    private static object? Resource(string key) => Current!.FindResource(key);

    /// <summary>
    /// The name PART_ContentPresenter is the one a ContentControl such as ListBoxItem looks for to
    /// register its content presenter. Stretch makes each item's content fill the item's width.
    /// Each template instantiation passes its own name scope, so every item gets its own presenter.
    /// </summary>
    private static ContentPresenter ItemPresenter(INameScope scope) => new ContentPresenter
    {
        Name = "PART_ContentPresenter",
        HorizontalContentAlignment = HorizontalAlignment.Stretch,
        [!ContentPresenter.ContentProperty] = new TemplateBinding(ContentControl.ContentProperty),
        [!ContentPresenter.ContentTemplateProperty] = new TemplateBinding(ContentControl.ContentTemplateProperty),
    }.RegisterInNameScope(scope);

    // Moved from App.HttpLoginStartup.cs (left out of the build), with the Padding binding added: the body of CardButtonTheme.
    private static ControlTheme CreateFlatButtonTheme()
    {
        // This is the body of CardButtonTheme. Its setters apply to the Button itself. The nested
        // hover and press styles target the template's PART_Border by name, so they change the
        // drawn background rather than the Button's Background property.
        var theme = new ControlTheme(typeof(Button));
        theme.Setters.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(0)));
        theme.Setters.Add(new Setter(Layoutable.MarginProperty, new Thickness(8)));
        theme.Setters.Add(new Setter(InputElement.CursorProperty, new Cursor(StandardCursorType.Hand)));
        // Same colour as SolretecCardBrush, but hard-coded, so changing one does not change the other.
        theme.Setters.Add(new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(0xFF1C171F)));
        // The alpha byte is 00, so the border is invisible, but BorderThickness 1 still takes one
        // pixel of layout on each side.
        theme.Setters.Add(new Setter(TemplatedControl.BorderBrushProperty, new ImmutableSolidColorBrush(0x00FFFFFF)));
        theme.Setters.Add(new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1)));
        theme.Setters.Add(new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(6)));
        // A local Width, such as the card's 280, takes precedence over this Stretch. In that case
        // the content alignments below still stretch the content across the fixed width.
        theme.Setters.Add(new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));
        theme.Setters.Add(new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch));
        theme.Setters.Add(new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Stretch));
        // CreateFlatButtonTemplate is shared with the avatar, inline link and primary themes, so
        // any change to it reaches all four Button themes.
        theme.Setters.Add(new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<Button>(CreateFlatButtonTemplate)));

        // This style depends on the name PART_Border that CreateFlatButtonTemplate gives its
        // Border. When the pointer leaves, the style stops applying and the template's bound
        // background returns.
        var pointerOver = new Style(x => x.Nesting().Class(":pointerover").Template().OfType<Border>().Name("PART_Border"));
        pointerOver.Setters.Add(new Setter(Border.BackgroundProperty, new ImmutableSolidColorBrush(0xFF201D24)));
        theme.Children.Add(pointerOver);

        // This style is added after the pointerover style. A pressed button is also under the
        // pointer, and the later style wins for the same property, so the pressed colour shows
        // while the button is held. Swapping the order of the two styles would hide it.
        var pressed = new Style(x => x.Nesting().Class(":pressed").Template().OfType<Border>().Name("PART_Border"));
        pressed.Setters.Add(new Setter(Border.BackgroundProperty, new ImmutableSolidColorBrush(0xFF252028)));
        theme.Children.Add(pressed);

        // The disabled style sets Opacity on the Button itself, dimming border and content
        // together. On cards, the local CardOpacity binding takes precedence over this setter.
        var disabled = new Style(x => x.Nesting().Class(":disabled"));
        disabled.Setters.Add(new Setter(Visual.OpacityProperty, 0.5));
        theme.Children.Add(disabled);

        return theme;
    }

    /// <summary>
    /// The button parameter is not read, because the control reaches the template only through
    /// TemplateBindings. Padding goes to the presenter, so it insets the content inside the border
    /// rather than outside it.
    /// </summary>
    private static Control CreateFlatButtonTemplate(Button button, INameScope scope)
    {
        // ClipToBounds keeps the content from drawing outside the Border's bounds.
        var border = new Border
        {
            Name = "PART_Border",
            ClipToBounds = true,
            [!Border.BackgroundProperty] = new TemplateBinding(TemplatedControl.BackgroundProperty),
            [!Border.BorderBrushProperty] = new TemplateBinding(TemplatedControl.BorderBrushProperty),
            [!Border.BorderThicknessProperty] = new TemplateBinding(TemplatedControl.BorderThicknessProperty),
            [!Border.CornerRadiusProperty] = new TemplateBinding(TemplatedControl.CornerRadiusProperty),
            Child = new ContentPresenter
            {
                [!ContentPresenter.ContentProperty] = new TemplateBinding(ContentControl.ContentProperty),
                [!ContentPresenter.ContentTemplateProperty] = new TemplateBinding(ContentControl.ContentTemplateProperty),
                [!ContentPresenter.PaddingProperty] = new TemplateBinding(TemplatedControl.PaddingProperty),
                [!ContentPresenter.HorizontalContentAlignmentProperty] = new TemplateBinding(ContentControl.HorizontalContentAlignmentProperty),
                [!ContentPresenter.VerticalContentAlignmentProperty] = new TemplateBinding(ContentControl.VerticalContentAlignmentProperty)
            }
        };
        // Registering the Border in the template's name scope makes it findable under the name
        // PART_Border. The call returns the same Border as the template root.
        return border.RegisterInNameScope(scope);
    }
}
