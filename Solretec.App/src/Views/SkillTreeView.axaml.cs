/*
 * Avalonia user control whose visual layout is defined in XAML.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Solretec.App.Views
{
    public partial class SkillTreeView : UserControl
    {
        public SkillTreeView()
        {
            // Loads the paired XAML markup into this control.
            InitializeComponent();
        }
    }
}
