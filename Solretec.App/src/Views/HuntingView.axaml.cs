/*
 * Avalonia user control code-behind whose constructor only loads the paired XAML layout.
 */
using Avalonia.Controls;

namespace Solretec.App.Views;

public partial class HuntingView : UserControl
{
    public HuntingView()
    {
        InitializeComponent();
    }
}
