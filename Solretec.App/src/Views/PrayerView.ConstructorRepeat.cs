/*
 * Avalonia user control whose constructor builds its layout from paired markup.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using CommunityToolkit.Mvvm.Input;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class PrayerView : UserControl
{
    public PrayerView()
    {
        // Must run before any named child control is touched.
        InitializeComponent();
    }
}
