using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;

namespace Solretec.App.Views
{
    public partial class GearView : UserControl
    {
        private static readonly ITemplate<Panel?> GearRowPanelTemplate = new FuncTemplate<Panel?>(() => new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 6
        });

        private static readonly IDataTemplate GearButtonTemplate = new FuncDataTemplate<object>((_, _) =>
        {
            var button = new Button();
            button.Bind(ContentControl.ContentProperty, new Binding("DisplayTitle"));
            button.Bind(Button.CommandProperty, new Binding("SwitchCommand"));
            button.Classes.Add("gearset");
            button.BindClass("active", new Binding("Active"), null);
            return button;
        });

        private static readonly ITemplate<Panel?> GearGridPanelTemplate = new FuncTemplate<Panel?>(() => new UniformGrid
        {
            Columns = 3
        });
    }
}
