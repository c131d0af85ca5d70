/*
 * Creates the farming view by loading its Avalonia XAML markup.
 */
using Avalonia.Controls;
using Avalonia.Styling;

namespace Solretec.App.Views;

public partial class FarmingView : UserControl
{
    public FarmingView()
    {
        // Builds the controls declared in the paired XAML.
        InitializeComponent();
    }
}
