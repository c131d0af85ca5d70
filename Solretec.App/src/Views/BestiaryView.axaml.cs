/*
 * Avalonia user control whose constructor only loads its markup-defined layout through
 * InitializeComponent.
 */
using Avalonia;
using Avalonia.Controls;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class BestiaryView : UserControl
{
    public BestiaryView()
    {
        InitializeComponent();
    }
}
