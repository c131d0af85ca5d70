/*
 * Avalonia user control code-behind with no logic of its own.
 */
using Avalonia.Controls;

namespace Solretec.App.Views;

public partial class FletchingView : UserControl
{
    public FletchingView()
    {
        // Builds the child controls declared in the paired XAML markup.
        InitializeComponent();
    }
}
