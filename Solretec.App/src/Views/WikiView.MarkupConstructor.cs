/*
 * Builds the WikiView control, loading its Avalonia markup layout when constructed.
 */
using Avalonia.Controls;
using CommunityToolkit.Mvvm.Input;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class WikiView : UserControl
{
    public WikiView()
    {
        InitializeComponent();
    }
}
