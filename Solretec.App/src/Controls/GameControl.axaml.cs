/*
 * A user control that loads its XAML and starts the game loop of a GameScreenViewModel whenever
 * one becomes its data context.
 */
using System;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Solretec.App.ViewModels;

namespace Solretec.App.Controls;

public partial class GameControl : UserControl
{
    public GameControl()
    {
        AvaloniaXamlLoader.Load(this);
    }

    protected override void OnDataContextChanged(EventArgs e)
    {
        base.OnDataContextChanged(e);

        // Other data contexts, including null, are ignored. Assigning a view model again calls
        // StartGameLoop again.
        if (DataContext is GameScreenViewModel viewModel)
        {
            viewModel.StartGameLoop();
        }
    }

}
