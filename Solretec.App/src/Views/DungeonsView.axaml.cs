/*
 * Avalonia user control whose content comes from its paired AXAML markup.
 */
using Avalonia.Controls;

namespace Solretec.App.Views;

public partial class DungeonsView : UserControl
{
    /// <summary>
    /// Without this call the control shows nothing.
    /// </summary>
    public DungeonsView() => InitializeComponent();
}
