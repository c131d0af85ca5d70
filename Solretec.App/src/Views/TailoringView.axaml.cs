/*
 * Avalonia user control whose constructor only loads the layout from its paired XAML markup.
 */
using Avalonia.Controls;

namespace Solretec.App.Views;

public partial class TailoringView : UserControl
{
    public TailoringView()
    {
        // Without this call, the controls declared in XAML are never created.
        InitializeComponent();
    }
}
