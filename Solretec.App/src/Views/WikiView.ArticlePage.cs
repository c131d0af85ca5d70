/*
 * Defines the Avalonia WikiView control, whose constructor only calls InitializeComponent.
 */
using Avalonia.Controls;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class WikiView : UserControl
{
    public WikiView() => InitializeComponent();
}
