/*
 * Builds the wiki view control by loading its Avalonia markup layout.
 */
using Avalonia.Controls;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Solretec.App.ViewModels;
using Solretec.Core.Models;
using Solretec.Core.Services;

namespace Solretec.App.Views;

public partial class WikiView : UserControl
{
    public WikiView()
    {
        // Named controls exist only after this call.
        InitializeComponent();
    }
}
