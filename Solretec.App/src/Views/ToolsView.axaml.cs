/*
 * Avalonia user control whose constructor only loads its XAML-defined layout.
 */
using Avalonia.Controls;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class ToolsView : UserControl
{
    public ToolsView()
    {
        // Builds the controls from the paired XAML markup.
        InitializeComponent();
    }
}
