using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Styling;
using Avalonia.Threading;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

/// <summary>Combat screen with the enemy header and a fixed row of enemy cards.</summary>
public partial class CombatView : UserControl
{
    /// <summary>
    /// Builds the header, divider and card row from CombatView.axaml; without this call the control
    /// shows nothing.
    /// </summary>
    public CombatView() => AvaloniaXamlLoader.Load(this);
}
