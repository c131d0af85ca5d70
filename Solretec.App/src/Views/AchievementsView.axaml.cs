/*
 * Scrolls the achievement list to a group when its index button is clicked, locating the group's
 * container by its position in the view model's Groups.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class AchievementsView : UserControl
{
    public AchievementsView()
    {
        InitializeComponent();
    }

    private void OnIndexEntryClick(object? sender, RoutedEventArgs e) {
        if (sender is not Button btn || btn.Tag is not AchievementGroupViewModel group)
            return;
        if (DataContext is not AchievementsViewModel vm)
            return;

        // A group not in Groups gives -1, so nothing scrolls.
        var index = vm.Groups.IndexOf(group);
        if (index < 0)
            return;

        var container = GroupsItemsControl.ContainerFromIndex(index);
        container?.BringIntoView();
    }
}
