using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Threading;

namespace Solretec.App.Views;

/// <summary>
/// Arena view: the staff slots and, below them, a &quot;Your collection&quot;
/// strip of icon tiles for every component the player already owns.
/// </summary>
public partial class CombatArenaView : UserControl
{
    public CombatArenaView()
    {
        // Loads the paired XAML; its bindings expect a CrucioLevelState as DataContext.
        InitializeComponent();
    }
}
