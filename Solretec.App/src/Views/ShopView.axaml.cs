/*
 * Avalonia user control code-behind whose constructor loads the markup-defined layout.
 */
using Avalonia.Controls;

namespace Solretec.App.Views;

public partial class ShopView : UserControl
{
    public ShopView() => InitializeComponent();
}
