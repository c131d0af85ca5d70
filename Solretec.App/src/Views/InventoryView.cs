/*
 * Builds in code the pieces for showing filter chips as a row of buttons: a data template that
 * turns each TabFilterChipViewModel into a button bound to its label, active state and select
 * command, a horizontal panel template for the row, and a control template for buttons made of a
 * clipped border around a content presenter. Each factory call returns a new template object, and
 * the methods share no state.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class InventoryView : UserControl
{
    /// <summary>
    /// Template for the filter tab buttons: a clipped border carrying the button's brushes,
    /// thickness and corner radius, with the content centred inside.
    /// </summary>
    private static IControlTemplate CreateTabButtonTemplate() =>
        new FuncControlTemplate((parent, scope) =>
        {
            var presenter = new ContentPresenter
            {
                HorizontalContentAlignment = HorizontalAlignment.Center,
                VerticalContentAlignment = VerticalAlignment.Center,
            };
            // These template bindings pass the button's own Content and ContentTemplate through,
            // so the label bound on the button shows up inside the border.
            presenter.Bind(ContentPresenter.ContentProperty, new TemplateBinding(ContentControl.ContentProperty));
            presenter.Bind(ContentPresenter.ContentTemplateProperty, new TemplateBinding(ContentControl.ContentTemplateProperty));

            var border = new Border
            {
                Name = "PART_Border",
                ClipToBounds = true,
                Child = presenter,
            };
            // The border's brushes, thickness and corner radius come from the templated button, so
            // styles setting those properties on the button change the border without editing the
            // template.
            border.Bind(Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty));
            border.Bind(Border.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty));
            border.Bind(Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty));
            border.Bind(Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty));

            return border.RegisterInNameScope(scope);
        });

    /// <summary>
    /// One filter chip: a button showing the chip's label, marked <c>active</c> while selected.
    /// </summary>
    private static IDataTemplate CreateTabChipTemplate() =>
        new FuncDataTemplate<TabFilterChipViewModel>((chip, scope) =>
        {
            var button = new Button();
            button.Bind(ContentControl.ContentProperty, new Binding("Label"));
            button.Classes.Add("invtab");
            // The button carries the "active" class while IsActive is true and loses it when
            // IsActive turns false.
            button.BindClass("active", new Binding("IsActive"), null);
            button.Bind(Button.CommandProperty, new Binding("SelectCommand"));
            // With the panel's Spacing of 6, this right margin of 4 leaves 10 units between
            // neighbouring chips.
            button.Margin = new Thickness(0, 0, 4, 4);
            return button;
        });

    /// <summary>
    /// Lays the filter chips out in a single horizontal row.
    /// </summary>
    private static ITemplate<Panel?> CreateTabStripPanel() =>
        new FuncTemplate<Panel?>(() => new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 6,
        });
}
