/*
 * Builds the profile selection view by loading its markup at construction.
 */
using Avalonia.Controls;

namespace Solretec.App.Views
{
    public partial class ProfileSelectView : UserControl
    {
        public ProfileSelectView()
        {
            // Passing true makes InitializeComponent call AvaloniaXamlLoader.Load.
            InitializeComponent(true);
        }
    }
}
