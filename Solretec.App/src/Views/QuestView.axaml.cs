/*
 * Avalonia user control with no behavior beyond its markup.
 */
using Avalonia.Controls;

namespace Solretec.App.Views;

public partial class QuestView : UserControl
{
    public QuestView()
    {
        // Loads the paired XAML layout into this control.
        InitializeComponent();
    }
}
