/*
 * Avalonia user control whose constructor loads the view's markup-defined layout.
 */
using Avalonia.Controls;

namespace Solretec.App.Views;

public partial class CookingView : UserControl
{
    public CookingView()
    {
        // Builds the declared controls; they don't exist before this call.
        InitializeComponent();
    }
}
