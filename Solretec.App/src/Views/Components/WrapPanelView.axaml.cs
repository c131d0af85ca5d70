/*
 * Code-behind for a user control that does nothing beyond loading its layout from markup through
 * InitializeComponent.
 */
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Platform.Storage;
using CommunityToolkit.Mvvm.Input;
using Solretec.App.ViewModels;

namespace Solretec.App.Views.Components;

public partial class WrapPanelView : UserControl
{
    public WrapPanelView()
    {
        InitializeComponent();
    }
}
