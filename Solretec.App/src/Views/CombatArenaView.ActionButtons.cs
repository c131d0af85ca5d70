/*
 * Builds the combat arena's three rows of small round buttons in code when the view is
 * constructed: six action buttons, three target buttons and three reaction buttons. Each button's
 * click calls the matching toggle method on the view model with that button's fixed index, so the
 * view model receives only a slot number. Buttons start with empty content and are appended to
 * their panels in index order. The view model is read from the DataContext at click time, so the
 * DataContext must hold a CombatArenaViewModel by then.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class CombatArenaView : UserControl
{
    /// <summary>
    /// The array length fixes the number of action slots, so indices 0 to 5 are the only values
    /// passed to ToggleActionButton.
    /// </summary>
    readonly Button[] _actionButtons = new Button[6];
    readonly Button[] _targetButtons = new Button[3];
    readonly Button[] _reactionButtons = new Button[3];

    /// <summary>
    /// The cast runs on every access, so a null or differently typed DataContext throws when a
    /// button is clicked, not when the view is built.
    /// </summary>
    CombatArenaViewModel Vm => (CombatArenaViewModel)DataContext!;

    public CombatArenaView()
    {
        InitializeComponent();
        // BuildButtons runs after InitializeComponent because it adds children to the named panels
        // that InitializeComponent loads.
        BuildButtons();
    }

    void BuildButtons()
    {
        // Dynamic buttons because the combat UI is inherently dynamic.
        for (int i = 0; i < _actionButtons.Length; i++)
        {
            // A copy is needed because a for-loop variable is shared across iterations, so without
            // it every click would pass the final value of i, which is 6 and out of range.
            int idx = i;
            Button b = ComputerButton(string.Empty);
            b.Click += (_, _) => Vm.ToggleActionButton(idx);
            _actionButtons[i] = b;
        }

        for (int i = 0; i < _targetButtons.Length; i++)
        {
            int idx = i;
            Button b = SmallButton(string.Empty);
            b.Click += (_, _) => Vm.ToggleTargetButton(idx);
            _targetButtons[i] = b;
        }

        for (int i = 0; i < _reactionButtons.Length; i++)
        {
            int idx = i;
            Button b = SmallButton(string.Empty);
            b.Click += (_, _) => Vm.ToggleReactionButton(idx);
            _reactionButtons[i] = b;
        }

        // Adding in index order keeps each panel's child order equal to the array index, so slot 0
        // is drawn first.
        ActionButtonsPanel.Children.Add(_actionButtons[0]);
        ActionButtonsPanel.Children.Add(_actionButtons[1]);
        ActionButtonsPanel.Children.Add(_actionButtons[2]);
        ActionButtonsPanel.Children.Add(_actionButtons[3]);
        ActionButtonsPanel.Children.Add(_actionButtons[4]);
        ActionButtonsPanel.Children.Add(_actionButtons[5]);

        TargetButtonsPanel.Children.Add(_targetButtons[0]);
        TargetButtonsPanel.Children.Add(_targetButtons[1]);
        TargetButtonsPanel.Children.Add(_targetButtons[2]);

        ReactionButtonsPanel.Children.Add(_reactionButtons[0]);
        ReactionButtonsPanel.Children.Add(_reactionButtons[1]);
        ReactionButtonsPanel.Children.Add(_reactionButtons[2]);
    }

    Button ComputerButton(string text)
    {
        return new Button
        {
            Width = 20,
            Height = 20,
            Padding = new Thickness(0),
            Cursor = new Cursor(StandardCursorType.Hand),
            Foreground = this.FindResource("SolretecTextMutedBrush") as IBrush,
            Template = new FuncControlTemplate<Button>((_, __) =>
            {
                // The 20 by 20 border with corner radius 10 draws a circle, and the
                // ContentPresenter is bound to the button's Content, so content set later shows
                // centred inside it.
                Border border = new()
                {
                    Name = "PART_Border",
                    Background = Brushes.White,
                    BorderBrush = this.FindResource("SolretecBorderBrush") as IBrush,
                    BorderThickness = new Thickness(1),
                    CornerRadius = new CornerRadius(10),
                    Child = new ContentPresenter
                    {
                        [!ContentPresenter.ContentProperty] = new TemplateBinding(ContentControl.ContentProperty),
                        HorizontalContentAlignment = HorizontalAlignment.Center,
                        VerticalContentAlignment = VerticalAlignment.Center
                    }
                };
                return border;
            })
        };
    }

    /// <summary>
    /// Target and reaction buttons use this method, which gives them the same size, brushes and
    /// template as the action buttons.
    /// </summary>
    Button SmallButton(string text)
    {
        return new Button
        {
            Width = 20,
            Height = 20,
            Padding = new Thickness(0),
            Cursor = new Cursor(StandardCursorType.Hand),
            Foreground = this.FindResource("SolretecTextMutedBrush") as IBrush,
            Template = new FuncControlTemplate<Button>((_, __) =>
            {
                Border border = new()
                {
                    Name = "PART_Border",
                    Background = Brushes.White,
                    BorderBrush = this.FindResource("SolretecBorderBrush") as IBrush,
                    BorderThickness = new Thickness(1),
                    CornerRadius = new CornerRadius(10),
                    Child = new ContentPresenter
                    {
                        [!ContentPresenter.ContentProperty] = new TemplateBinding(ContentControl.ContentProperty),
                        HorizontalContentAlignment = HorizontalAlignment.Center,
                        VerticalContentAlignment = VerticalAlignment.Center
                    }
                };
                return border;
            })
        };
    }
}
