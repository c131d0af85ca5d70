/*
 * Avalonia user control whose constructor only loads its markup-defined layout.
 */
using Avalonia.Controls;

namespace Solretec.App.Views;

public partial class RunecraftingView : UserControl
{
    public RunecraftingView()
    {
        // Without this call, the control's markup content is never built.
        InitializeComponent();
    }
}
