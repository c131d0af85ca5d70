/*
 * Constructs the combat tab control by building its visual tree from its XAML markup when the
 * control is created.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using CommunityToolkit.Mvvm.Messaging;
using Solretec.App.Messages;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

/// <summary>
/// Combat tab: fight an enemy.
/// </summary>
public partial class CombatView : UserControl
{
    public CombatView()
    {
        // Loads the view's XAML and builds its child controls, so this call must run before any
        // code touches those controls.
        InitializeComponent();
    }
}
