/*
 * Code-behind for a user control that only loads its layout from the accompanying markup.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class OfflineProgressView : UserControl
{
    public OfflineProgressView()
    {
        // Builds the controls declared in the markup; without this call the view stays empty.
        InitializeComponent();
    }
}
