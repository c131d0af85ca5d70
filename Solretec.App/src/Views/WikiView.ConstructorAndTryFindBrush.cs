/*
 * WikiView loads its XAML-defined layout on construction and resolves brushes by resource key,
 * searching the control's own resource scope before the application's.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class WikiView : UserControl
{
    public WikiView() => InitializeComponent();

    private IBrush? FindBrush(string key)
    {
        // The application lookup runs only when the local one fails. `== true` treats a missing
        // Application.Current as not found, and a found value that is not a brush yields null.
        if (this.TryFindResource(key, out var value) || Application.Current?.TryFindResource(key, out value) == true)
            return value as IBrush;
        return null;
    }
}
