/*
 * Supplies the view's constructor, which builds its control tree from the paired XAML markup.
 */
using Avalonia.Controls;

namespace Solretec.App.Views;

public partial class WikiView : UserControl
{
    public WikiView() => InitializeComponent();
}
