/*
 * A window whose constructor loads its XAML layout through InitializeComponent using
 * AvaloniaXamlLoader.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Solretec.App.ViewModels;

namespace Solretec.App;

public partial class PlayerOptionsWindow : Window
{
    public PlayerOptionsWindow()
    {
        InitializeComponent();
    }
    
    public void InitializeComponent()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
