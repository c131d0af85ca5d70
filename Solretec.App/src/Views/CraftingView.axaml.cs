/*
 * Avalonia user control whose constructor only loads its paired XAML layout.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
namespace Solretec.App.Views;
public partial class CraftingView : UserControl
{
    public CraftingView() => InitializeComponent();
}
