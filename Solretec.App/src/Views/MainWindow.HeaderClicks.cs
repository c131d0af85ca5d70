using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class MainWindow : Window
{
    public MainWindow()
    {
        InitializeComponent();
    }

    // Clicking the "Solretec" label returns to home. Switching characters
    // lives behind the player box (tooltip: "Switch character").
    private void OnLogoPressed(object? sender, PointerPressedEventArgs e)
    {
        // Clicks that arrive before a MainWindowViewModel becomes the DataContext do nothing.
        if (DataContext is MainWindowViewModel vm)
            vm.NavigateHomeCommand.Execute(null);
    }

    /// <summary>
    /// Wired to the player box, whose Transparent background keeps the gaps between its lines
    /// clickable.
    /// </summary>
    private void OnPlayerNamePressed(object? sender, PointerPressedEventArgs e)
    {
        if (DataContext is MainWindowViewModel vm)
            vm.OpenCharacterSelectCommand.Execute(null);
    }
}
