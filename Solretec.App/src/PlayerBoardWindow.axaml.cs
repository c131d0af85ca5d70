/*
 * A window that loads its XAML in InitializeComponent and, like GameControl, starts the game loop
 * when a GameScreenViewModel becomes its data context.
 */
using System;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Solretec.App.Controls;
using Solretec.App.ViewModels;

namespace Solretec.App;

public partial class PlayerBoardWindow : Window
{
    public PlayerBoardWindow()
    {
        InitializeComponent();
    }

    protected override void OnDataContextChanged(EventArgs e)
    {
        base.OnDataContextChanged(e);

        // Null or other contexts are skipped. Each new assignment of a GameScreenViewModel
        // triggers StartGameLoop.
        if (DataContext is GameScreenViewModel viewModel)
        {
            viewModel.StartGameLoop();
        }
    }
    
    public void InitializeComponent()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
