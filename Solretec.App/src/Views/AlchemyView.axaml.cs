/*
 * Avalonia user control whose constructor only builds its layout from the paired XAML markup.
 */
using CommunityToolkit.Mvvm.Input;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class AlchemyView : UserControl
{
    public AlchemyView()
    {
        InitializeComponent();
    }
}
