/*
 * Attaches panels and item templates to the named ItemsControls of the Combat layout once the view
 * is initialized, after base.OnInitialized has run. Several lists share builders; for example, the
 * four food and potion lists all use BuildLoadoutItemsPanel and BuildLoadoutItemRow.
 */
using Avalonia.Controls;
using Avalonia.Controls.Templates;

namespace Solretec.App.Views;

public partial class CombatView : UserControl
{
    // CombatView.Layout.axaml declares the lists; their panels and item templates are the builders of the other pieces.
    protected override void OnInitialized()
    {
        base.OnInitialized();
        SetTemplates("StyleOptionsList", BuildStyleChipsPanel, BuildStyleChip);
        SetTemplates("PrayerSlots", BuildSlotList, BuildPrayerSlot);
        SetTemplates("SpellSlots", BuildSlotsPanel, BuildSlot);
        SetTemplates("AutoEatFoods", BuildLoadoutItemsPanel, BuildLoadoutItemRow);
        SetTemplates("AutoPotionPotions", BuildLoadoutItemsPanel, BuildLoadoutItemRow);
        SetTemplates("PresetPicker", BuildStyleChipsPanel, BuildPresetButton);
        SetTemplates("PresetButtons", BuildStyleChipsPanel, BuildPresetButton);
        SetTemplates("PresetEditors", BuildPresetsPanel, BuildPresetEditor);
        SetTemplates("PresetItemRows", BuildResultsPanel, BuildAutoEatStyleRow);
        SetTemplates("AddableFoods", BuildLoadoutItemsPanel, BuildLoadoutItemRow);
        SetTemplates("AddablePotions", BuildLoadoutItemsPanel, BuildLoadoutItemRow);
        SetTemplates("OverflowChips", BuildStyleChipsPanel, BuildLootChip);
    }

    /// <summary>
    /// Get looks the control up by name and throws when none exists, so a renamed list fails here
    /// at initialization. The data template matches any item type and calls the builder without the
    /// item, so the built control reads its values from the DataContext that the ItemsControl gives
    /// it.
    /// </summary>
    private void SetTemplates(string name, Func<Panel> panel, Func<Control> item)
    {
        var list = this.Get<ItemsControl>(name);
        list.ItemsPanel = new FuncTemplate<Panel?>(panel);
        list.ItemTemplate = new FuncDataTemplate<object>((_, _) => item());
    }
}
