/*
 * Avalonia user control whose constructor loads its layout from the matching XAML markup.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class WoodcuttingView : UserControl
{
    public WoodcuttingView() => AvaloniaXamlLoader.Load(this);
}
