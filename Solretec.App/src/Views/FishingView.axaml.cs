namespace Solretec.App.Views;

using Avalonia.Controls;

/// <summary>
/// Displays the Fishing skill. A header shows the level, the XP bar, the tree
/// button, the help popover, the active bonuses and the tide status. Below it
/// a TabControl holds one tab per fishing area, and each tab lists that area's
/// activity nodes.
/// </summary>
public partial class FishingView : UserControl
{
    /// <summary>
    /// Initialises a new instance of the <see cref="FishingView"/>.
    /// </summary>
    public FishingView()
    {
        // Loads the layout from FishingView.axaml; its bindings expect a FishingViewModel as
        // DataContext.
        InitializeComponent();
    }
}
