using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class GearView : UserControl
{
    // BuildLayout registers the popup in the view's name scope.
    private Popup HoverPopup => this.FindControl<Popup>("HoverPopup")!;

    // The items panels and item templates BuildLayout asks for.
    private static Panel? CreateGearSetsPanel() => GearRowPanelTemplate.Build();

    private static Control? CreateGearSetTemplate(GearSetOptionViewModel? item, INameScope scope) => GearButtonTemplate.Build(item);

    private static Panel? CreateSlotsPanel() => GearGridPanelTemplate.Build();

    // The slot template is the DataTemplate in GearView.axaml.
    private Control? CreateSlotTemplate(GearSlotViewModel? item, INameScope scope) => DataTemplates[0].Build(item);

    private Control? CreatePickerItemTemplate(GearPickerItemViewModel? item, INameScope scope) => BuildPickerItem();

    // One stats row: the name, then the Base, Gear, Prayer and Total columns under their headers.
    private static Control? CreateStatLineTemplate(GearStatLineViewModel? item, INameScope scope) => new Grid
    {
        ColumnDefinitions = new ColumnDefinitions("*,64,64,64,64"),
        Margin = new Thickness(0, 3),
        Children =
        {
            StatCell(0, "Name", "SolretecTextBrush", HorizontalAlignment.Left),
            StatCell(1, "Base", "SolretecTextMutedBrush", HorizontalAlignment.Right),
            StatCell(2, "Gear", "SolretecAccentBrush", HorizontalAlignment.Right),
            StatCell(3, "Prayer", "SolretecAccentBrush", HorizontalAlignment.Right),
            StatCell(4, "Total", "SolretecTextBrush", HorizontalAlignment.Right),
        },
    };

    private static TextBlock StatCell(int column, string path, string brush, HorizontalAlignment alignment) => new()
    {
        [Grid.ColumnProperty] = column,
        [!TextBlock.TextProperty] = new Binding(path),
        FontSize = 12,
        HorizontalAlignment = alignment,
        Foreground = Brush(brush),
    };

    private static Panel? CreateBonusesPanel() => new StackPanel { Spacing = 4 };

    private static Control? CreateBonusTemplate(WikiStatBonusViewModel? item, INameScope scope) => (Control)DetailRowTemplate.Build(AppResources.Instance);

    private static Panel? CreateUniqueBonusesPanel() => new StackPanel { Spacing = 4 };

    private static Control? CreateUniqueBonusTemplate(WikiStatBonusViewModel? item, INameScope scope) => (Control)DetailRowTemplate.Build(AppResources.Instance);

    // DetailRowTemplate looks its brushes up through a XAML service provider; this one offers the application's resources.
    private sealed class AppResources : IServiceProvider, IAvaloniaXamlIlParentStackProvider
    {
        public static readonly AppResources Instance = new();

        public IEnumerable<object> Parents => Application.Current is { } app ? [app] : [];

        public object? GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;
    }
}
