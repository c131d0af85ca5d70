/*
 * Gives PrayerView a three-column UniformGrid template for an items panel, and loads the view's
 * markup when it is constructed.
 */
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Markup.Xaml;
using Solretec.Core.Models;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class PrayerView : UserControl
{
    /// <summary>
    /// Each build makes a new grid, so no two item controls share one panel.
    /// </summary>
    private static readonly ITemplate<Panel?> PrayerItemsPanel =
        new FuncTemplate<Panel?>(() => new UniformGrid { Columns = 3 });

    public PrayerView()
    {
        InitializeComponent();
    }
}
