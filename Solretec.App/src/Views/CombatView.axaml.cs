/*
 * Code-behind for the combat view: it passes combat start and tile clicks to a MainViewModel found
 * in DataContext, and builds button themes in code. Tile buttons carry their index as a numeric
 * string Tag, while the pass button sends the fixed index 56. The theme builders share chrome
 * factories that return a Border named PART_Border, with values set at template priority so the
 * themes' hover and "active" styles can override them. A separate helper queues a width check on
 * the UI thread and reports whether a border ended up with no width.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using Avalonia.Threading;
using Solretec.Core.Combat;
using Solretec.Core.Core;
using Solretec.Core.Player;

namespace Solretec.App.Views;

public partial class CombatView : UserControl
{
    /// <summary>
    /// Fifty-four collapse flags, numbered 0 to 53, all of which start false.
    /// </summary>
    private bool collapseIcon0 = false;
    private bool collapseIcon1 = false;
    private bool collapseIcon2 = false;
    private bool collapseIcon3 = false;
    private bool collapseIcon4 = false;
    private bool collapseIcon5 = false;
    private bool collapseIcon6 = false;
    private bool collapseIcon7 = false;
    private bool collapseIcon8 = false;
    private bool collapseIcon9 = false;
    private bool collapseIcon10 = false;
    private bool collapseIcon11 = false;
    private bool collapseIcon12 = false;
    private bool collapseIcon13 = false;
    private bool collapseIcon14 = false;
    private bool collapseIcon15 = false;
    private bool collapseIcon16 = false;
    private bool collapseIcon17 = false;
    private bool collapseIcon18 = false;
    private bool collapseIcon19 = false;
    private bool collapseIcon20 = false;
    private bool collapseIcon21 = false;
    private bool collapseIcon22 = false;
    private bool collapseIcon23 = false;
    private bool collapseIcon24 = false;
    private bool collapseIcon25 = false;
    private bool collapseIcon26 = false;
    private bool collapseIcon27 = false;
    private bool collapseIcon28 = false;
    private bool collapseIcon29 = false;
    private bool collapseIcon30 = false;
    private bool collapseIcon31 = false;
    private bool collapseIcon32 = false;
    private bool collapseIcon33 = false;
    private bool collapseIcon34 = false;
    private bool collapseIcon35 = false;
    private bool collapseIcon36 = false;
    private bool collapseIcon37 = false;
    private bool collapseIcon38 = false;
    private bool collapseIcon39 = false;
    private bool collapseIcon40 = false;
    private bool collapseIcon41 = false;
    private bool collapseIcon42 = false;
    private bool collapseIcon43 = false;
    private bool collapseIcon44 = false;
    private bool collapseIcon45 = false;
    private bool collapseIcon46 = false;
    private bool collapseIcon47 = false;
    private bool collapseIcon48 = false;
    private bool collapseIcon49 = false;
    private bool collapseIcon50 = false;
    private bool collapseIcon51 = false;
    private bool collapseIcon52 = false;
    private bool collapseIcon53 = false;

    public CombatView()
    {
        InitializeComponent();
    }

    public void AttachCombat(CombatInstance combat, PlayerProfile player, Action<CombatResult> onCompleted)
    {
        // The call only has an effect when DataContext is a MainViewModel; otherwise nothing
        // happens and onCompleted is never handed on.
        if (DataContext is MainViewModel viewModel)
        {
            viewModel.BeginCombat(combat, player, onCompleted);
        }
    }

    private void PassButton_OnClick(object? sender, RoutedEventArgs e)
    {
        if (DataContext is MainViewModel viewModel)
        {
            // The fixed index 56 is sent instead of a Tag, so this button needs no Tag in the
            // markup.
            viewModel.ExecuteCombatTileAction(56);
        }
    }

    private void CombatTileButton_OnClick(object? sender, RoutedEventArgs e)
    {
        // The pattern needs a Button whose Tag is a string that parses as an int. A Tag of "12"
        // sends index 12; a missing, non-string or non-numeric Tag such as "a" is silently
        // ignored.
        if (sender is Button { Tag: string tag } &&
            int.TryParse(tag, out var index) &&
            DataContext is MainViewModel viewModel)
        {
            viewModel.ExecuteCombatTileAction(index);
        }
    }

    private void CombatTileFrameButton_OnClick(object? sender, RoutedEventArgs e)
    {
        if (sender is Button { Tag: string tag } &&
            int.TryParse(tag, out var index) &&
            DataContext is MainViewModel viewModel)
        {
            // Same index handling as CombatTileButton_OnClick, but it passes true as the second
            // argument.
            viewModel.ExecuteCombatTileAction(index, true);
        }
    }

    private static void ScheduleBlockCollapse(Border block, Action<bool> setCollapsed)
    {
        // The returned task is discarded, so the caller does not wait for the result; setCollapsed
        // runs later on the UI thread.
        _ = Dispatcher.UIThread.InvokeAsync(async () =>
        {
            // Awaiting an empty job pushes the check behind work already queued on the dispatcher,
            // so Bounds is read after that work has run rather than at scheduling time.
            await Dispatcher.UIThread.InvokeAsync(() => { });
            // A zero or negative width counts as collapsed: 0 gives true and 24 gives false.
            setCollapsed(block.Bounds.Width <= 0);
        });
    }

    /// <summary>
    /// Tab-style buttons use rounded chrome (radius 14) with Padding bound through, so the
    /// 10,5,10,5 padding sits inside the border.
    /// </summary>
    private static ControlTheme CreateTabButtonTheme()
    {
        return new ControlTheme(typeof(Button))
        {
            Setters =
            {
                new Setter(TemplatedControl.FontSizeProperty, 11d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(10, 5, 10, 5)),
                new Setter(Layoutable.MarginProperty, new Thickness(0, 0, 6, 0)),
                new Setter(InputElement.CursorProperty, new Cursor(StandardCursorType.Hand)),
                new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("SolretecTextMutedBrush")),
                new Setter(TemplatedControl.TemplateProperty,
                    new FuncControlTemplate<Button>((_, scope) => CreateButtonChrome(scope, 14, true)))
            },
            Children =
            {
                new Style(x => x.Nesting().Class(":pointerover").Template().OfType<Border>().Name("PART_Border"))
                {
                    // The selector reaches the templated Border by the name PART_Border. This only
                    // matches because CreateButtonChrome registers that name in the template's
                    // name scope.
                    Setters = { new Setter(Border.BackgroundProperty, new DynamicResourceExtension("SolretecIconBgBrush")) }
                },
                new Style(x => x.Nesting().Class("active"))
                {
                    Setters = { new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("SolretecTextBrush")) }
                },
                new Style(x => x.Nesting().Class("active").Template().OfType<Border>().Name("PART_Border"))
                {
                    Setters = { new Setter(Border.BorderBrushProperty, new DynamicResourceExtension("SolretecAccentBrush")) }
                }
            }
        };
    }

    /// <summary>
    /// The gold and violet variants differ only in their active colour and chrome; the violet one
    /// uses CreateAltIconButtonChrome instead of the shared chrome.
    /// </summary>
    private static ControlTheme CreateGoldIconButtonTheme()
    {
        return CreateIconButtonTheme(0xFFE8B44A,
            new FuncControlTemplate<Button>((_, scope) => CreateButtonChrome(scope, 10, false)));
    }

    private static ControlTheme CreateVioletIconButtonTheme()
    {
        return CreateIconButtonTheme(0xFF8B63B8,
            new FuncControlTemplate<Button>((_, scope) => CreateAltIconButtonChrome(scope)));
    }

    /// <summary>
    /// activeColor is an ARGB value. In the "active" state it colours both the foreground and the
    /// PART_Border border brush.
    /// </summary>
    private static ControlTheme CreateIconButtonTheme(uint activeColor, IControlTemplate template)
    {
        return new ControlTheme(typeof(Button))
        {
            Setters =
            {
                new Setter(Layoutable.WidthProperty, 20d),
                new Setter(Layoutable.HeightProperty, 20d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(0)),
                new Setter(InputElement.CursorProperty, new Cursor(StandardCursorType.Hand)),
                new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("SolretecTextMutedBrush")),
                new Setter(TemplatedControl.TemplateProperty, template)
            },
            Children =
            {
                new Style(x => x.Nesting().Class(":pointerover").Template().OfType<Border>().Name("PART_Border"))
                {
                    // Hover sets the same transparent background that the chrome already sets, so
                    // hovering does not tint icon buttons.
                    Setters = { new Setter(Border.BackgroundProperty, new ImmutableSolidColorBrush(0x00FFFFFF)) }
                },
                new Style(x => x.Nesting().Class("active"))
                {
                    Setters = { new Setter(TemplatedControl.ForegroundProperty, new ImmutableSolidColorBrush(activeColor)) }
                },
                new Style(x => x.Nesting().Class("active").Template().OfType<Border>().Name("PART_Border"))
                {
                    Setters = { new Setter(Border.BorderBrushProperty, new ImmutableSolidColorBrush(activeColor)) }
                }
            }
        };
    }

    /// <summary>
    /// bindPadding controls whether the presenter follows the button's Padding. Icon buttons pass
    /// false, so their content is centred in the 20×20 border without padding.
    /// </summary>
    private static Control CreateButtonChrome(INameScope scope, double cornerRadius, bool bindPadding)
    {
        var presenter = new ContentPresenter
        {
            [!ContentPresenter.ContentProperty] = new TemplateBinding(ContentControl.ContentProperty),
            HorizontalContentAlignment = HorizontalAlignment.Center,
            VerticalContentAlignment = VerticalAlignment.Center
        };
        if (bindPadding)
        {
            presenter[!ContentPresenter.PaddingProperty] = new TemplateBinding(TemplatedControl.PaddingProperty);
        }

        // The name PART_Border is the key that the themes' hover and "active" selectors use to
        // find this border.
        var border = new Border { Name = "PART_Border", Child = presenter };
        // Template priority is lower than style priority, so the theme setters for background and
        // border brush win when their state applies.
        border.SetValue(Border.BackgroundProperty, new ImmutableSolidColorBrush(0x00FFFFFF), BindingPriority.Template);
        // The border brush follows the "SolretecBorderBrush" resource as an observable, so it
        // updates if that resource changes.
        border.Bind(Border.BorderBrushProperty, border.GetResourceObservable("SolretecBorderBrush"), BindingPriority.Template);
        border.SetValue(Border.BorderThicknessProperty, new Thickness(1), BindingPriority.Template);
        border.SetValue(Border.CornerRadiusProperty, new CornerRadius(cornerRadius), BindingPriority.Template);
        // Registering the border in the template scope makes it findable by name, which the
        // Name("PART_Border") selectors need.
        return border.RegisterInNameScope(scope);
    }
}
