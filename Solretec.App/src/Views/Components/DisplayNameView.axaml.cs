/*
 * Code-behind that only loads this control's layout from its markup.
 */
using Avalonia.Controls;

namespace Solretec.App.Views.Components;

public partial class DisplayNameView : UserControl
{
    public DisplayNameView()
    {
        InitializeComponent();
    }
}
