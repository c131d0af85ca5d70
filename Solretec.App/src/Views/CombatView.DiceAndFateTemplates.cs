/*
 * Builds the combat view's Avalonia templates and themes in code: a bordered content frame, a flat
 * button theme, two items-panel templates, and data templates for stat chips and selectable style
 * chips. Both control templates reuse one centred content presenter that forwards the owner's
 * Content, and both name their outer Border PART_Border so the button theme's pointer-over style
 * can reach it. Brushes and the chip theme are looked up on this view when a theme is created or a
 * data template builds an item. Data templates bind by property name to whatever object is the
 * item.
 */
using Avalonia;
using Avalonia.Media;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media.Imaging;
using Avalonia.Styling;
using Avalonia.Threading;
using CommunityToolkit.Mvvm.Input;
using DiceSystem.Shared;
using Solretec.Core;
using Solretec.Core.Data;
using Solretec.Core.Fate;
using Solretec.Core.Services;
using Solretec.App.Shared;
using System.Linq;
using System.Text.Json;
using System.Windows.Input;

namespace Solretec.App.Views;

public partial class CombatView : UserControl
{
    // Rounded, bordered frame that centres the templated control's content.
    private Control BuildContentBorderTemplate(TemplatedControl owner, INameScope scope)
    {
        var border = new Border { Name = "PART_Border" };
        // Registering the name in the template scope is what lets template selectors, such as the
        // pointer-over rule in the flat button theme, find this Border.
        scope.Register("PART_Border", border);
        // Values go in at template priority rather than as local values, because a local value
        // would keep triggered styles from replacing them, for example the hover background.
        border.SetValue(Border.BackgroundProperty, Brushes.Transparent, BindingPriority.Template);
        border.SetValue(Border.BorderBrushProperty, this.FindResource("SolretecBorderBrush") as IBrush, BindingPriority.Template);
        border.SetValue(Border.BorderThicknessProperty, new Thickness(1), BindingPriority.Template);
        border.SetValue(Border.CornerRadiusProperty, new CornerRadius(10), BindingPriority.Template);

        border.Child = CreateCenteredContentPresenter();
        return border;
    }

    // Flat button theme: hand cursor, muted text, panel highlight on hover, dimmed when disabled.
    private ControlTheme CreateFlatButtonTheme()
    {
        // Setters apply to every Button given this theme; the muted foreground brush is looked up
        // once, when the theme is created, not per button.
        return new ControlTheme(typeof(Button))
        {
            Setters =
            {
                new Setter(TemplatedControl.PaddingProperty, new Thickness(0)),
                new Setter(InputElement.CursorProperty, new Cursor(StandardCursorType.Hand)),
                new Setter(TemplatedControl.ForegroundProperty, this.FindResource("SolretecTextMutedBrush")),
                new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<Button>(BuildFlatButtonTemplate)),
            },
            Children =
            {
                new Style(x => x.Nesting().Class(":pointerover").Template().OfType<Border>().Name("PART_Border"))
                {
                    // Matches the PART_Border inside the button's own template only while the
                    // pointer is over it, swapping its transparent background for the panel brush.
                    Setters = { new Setter(Border.BackgroundProperty, this.FindResource("SolretecPanelBrush")) }
                },
                new Style(x => x.Nesting().Class(":disabled"))
                {
                    Setters = { new Setter(Visual.OpacityProperty, 0.3) }
                },
            }
        };
    }

    /// <summary>
    /// Control template used by the flat button theme: a 4-pixel rounded, transparent Border around
    /// the shared centred presenter.
    /// </summary>
    private Control BuildFlatButtonTemplate(Button owner, INameScope scope)
    {
        var border = new Border { Name = "PART_Border" };
        scope.Register("PART_Border", border);
        border.SetValue(Border.BackgroundProperty, Brushes.Transparent, BindingPriority.Template);
        border.SetValue(Border.CornerRadiusProperty, new CornerRadius(4), BindingPriority.Template);

        border.Child = CreateCenteredContentPresenter();
        return border;
    }

    /// <summary>
    /// Shared by both control templates; the template binding shows the owning control's Content,
    /// centred on both axes.
    /// </summary>
    private static ContentPresenter CreateCenteredContentPresenter()
    {
        var presenter = new ContentPresenter();
        // Binds to ContentControl's Content property, so the owner needs that property for
        // anything to appear.
        presenter.Bind(ContentPresenter.ContentProperty, new TemplateBinding(ContentControl.ContentProperty));
        presenter.SetValue(ContentPresenter.HorizontalContentAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
        presenter.SetValue(ContentPresenter.VerticalContentAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
        return presenter;
    }

    // Items panel that wraps items horizontally and centres the rows.
    private static ITemplate<Panel?> CreateCenteredWrapPanelTemplate()
    {
        return new FuncTemplate<Panel?>(() =>
        {
            var panel = new WrapPanel();
            panel.SetValue(WrapPanel.OrientationProperty, Orientation.Horizontal, BindingPriority.Template);
            // Centres the panel as a whole, so a partly filled last row sits in the middle instead
            // of at the left.
            panel.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center, BindingPriority.Template);
            return panel;
        });
    }

    // Stat chip: coloured dot, muted label and bold value.
    private IDataTemplate CreateStatChipTemplate()
    {
        // Both lambda arguments are ignored; each binding below resolves against the item set as
        // DataContext, and the brushes are looked up again for every item built.
        return new FuncDataTemplate<object>((_, _) =>
        {
            var dot = new Ellipse
            {
                Width = 10,
                Height = 10,
                VerticalAlignment = VerticalAlignment.Center
            };
            // The item must expose AccentBrush, Label and Value; a missing property leaves that
            // part empty.
            dot.Bind(Shape.FillProperty, new Binding("AccentBrush"));

            var label = new TextBlock
            {
                FontSize = 15,
                Foreground = this.FindResource("SolretecTextMutedBrush") as IBrush
            };
            label.Bind(TextBlock.TextProperty, new Binding("Label"));

            var value = new TextBlock
            {
                FontSize = 17,
                FontWeight = FontWeight.Bold,
                Foreground = this.FindResource("SolretecTextBrush") as IBrush
            };
            value.Bind(TextBlock.TextProperty, new Binding("Value"));

            var row = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 8
            };
            row.Children.Add(dot);
            row.Children.Add(label);
            row.Children.Add(value);

            return new Border
            {
                Background = this.FindResource("SolretecIconBgBrush") as IBrush,
                CornerRadius = new CornerRadius(16),
                Padding = new Thickness(16, 9, 16, 9),
                Margin = new Thickness(6, 4, 6, 4),
                Child = row
            };
        });
    }

    // Selectable chip button; marked "active" while its item is selected.
    private IDataTemplate CreateStyleChipTemplate()
    {
        return new FuncDataTemplate<object>((_, _) =>
        {
            var button = new Button();
            button.Bind(ContentControl.ContentProperty, new Binding("Label"));
            button.Bind(Button.CommandProperty, new Binding("Command"));
            // The chip's look comes from a theme resource looked up per chip.
            button.Theme = this.FindResource("StyleChipButtonTheme") as ControlTheme;
            // Adds the active class while IsActive is true and removes it when it turns false, so
            // the theme can style the selected chip.
            button.BindClass("active", new Binding("IsActive"), null!);
            return button;
        });
    }

    // Compact vertical items panel.
    private static ITemplate<Panel?> CreateCompactStackPanelTemplate()
    {
        return new FuncTemplate<Panel?>(() =>
        {
            var panel = new StackPanel();
            // The d suffix makes the boxed value a double, matching the Spacing property's type.
            panel.SetValue(StackPanel.SpacingProperty, 3d, BindingPriority.Template);
            return panel;
        });
    }
}
