/*
 * Loads the view's markup when it is constructed and looks up resources by key, accepting only
 * brushes.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class WikiView : UserControl
{
    public WikiView()
    {
        AvaloniaXamlLoader.Load(this);
    }

    /// <summary>
    /// The as cast returns null for a missing key or for a resource that is not a brush.
    /// </summary>
    private IBrush? FindBrush(string key) => this.FindResource(key) as IBrush;
}
