/*
 * Code-behind for an Avalonia user control whose layout is defined in markup.
 */
using Avalonia.Controls;

namespace Solretec.App.Views;

public partial class FiremakingView : UserControl
{
    public FiremakingView()
    {
        // Loads the markup layout; named child controls exist only after this call.
        InitializeComponent();
    }
}
