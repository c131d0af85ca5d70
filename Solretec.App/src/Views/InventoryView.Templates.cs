/*
 * Sets up the Inventory view's lists in code after base initialization. A style gives every Button
 * with the "invtab" class a custom tab template, and the tab and filter-chip lists share a
 * tab-strip panel. The slot, detail, hover and sell lists get their own panels and row builders.
 * The detail and hover lists show the same row view model type, one through full rows and the
 * other through compact rows.
 */
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Styling;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class InventoryView : UserControl
{
    // InventoryView.axaml declares the lists; their panels and item templates are the builders of the other pieces.
    protected override void OnInitialized()
    {
        base.OnInitialized();
        // The style is added to this view's own Styles, so the template reaches only invtab
        // buttons inside this view.
        Styles.Add(new Style(x => x.OfType<Button>().Class("invtab")) { Setters = { new Setter(TemplatedControl.TemplateProperty, CreateTabButtonTemplate()) } });
        TabsItemsControl.ItemsPanel = CreateTabStripPanel();
        TabsItemsControl.ItemTemplate = new FuncDataTemplate<InventoryTabOptionViewModel>((_, _) => (Control)TabTemplates.BuildTabHeader(null!));
        FilterChipsItemsControl.ItemsPanel = CreateTabStripPanel();
        FilterChipsItemsControl.ItemTemplate = CreateTabChipTemplate();
        SlotsItemsControl.ItemsPanel = new FuncTemplate<Panel?>(() => (Panel)TabTemplates.BuildItemsPanelA(null!));
        DetailRowsItemsControl.ItemTemplate = new FuncDataTemplate<InventoryDetailRowViewModel>((_, _) => BuildDetailRow());
        HoverRowsItemsControl.ItemTemplate = new FuncDataTemplate<InventoryDetailRowViewModel>((_, _) => BuildCompactDetailRow());
        SellActionsItemsControl.ItemsPanel = new FuncTemplate<Panel?>(BuildActionsPanel);
        SellActionsItemsControl.ItemTemplate = new FuncDataTemplate<InventorySellActionViewModel>((_, _) => BuildSellButton());
    }
}
