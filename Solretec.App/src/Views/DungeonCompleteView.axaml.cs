/*
 * Avalonia user control whose constructor loads its markup-defined layout.
 */
using Avalonia.Controls;

namespace Solretec.App.Views;

public partial class DungeonCompleteView : UserControl
{
    public DungeonCompleteView()
    {
        // Builds the child controls from the paired AXAML file.
        InitializeComponent();
    }
}
