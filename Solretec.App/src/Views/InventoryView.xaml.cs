/*
 * Builds the controls for the inventory tabs in code rather than markup, binding each one by name
 * to whatever data context it gets. The tab header puts two bars in one Panel cell: a normal bar
 * with the tab name and rename and filter buttons, and an edit bar with a text box plus save and
 * cancel. Opposite bindings on IsRenaming make exactly one bar visible at a time. The four
 * item-panel builders each return a new WrapPanel.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Layout;

namespace Solretec.App.Views;

public partial class InventoryView : UserControl
{
    private static class TabTemplates
    {
        /// <summary>
        /// The serviceProvider argument is unused. A plain Panel lets both bars share the same
        /// space, so switching modes does not shift the layout.
        /// </summary>
        public static object BuildTabHeader(IServiceProvider serviceProvider)
        {
            var root = new Panel();

            var tabBar = new StackPanel();
            root.Children.Add(tabBar);
            tabBar.Orientation = Orientation.Horizontal;
            tabBar.Spacing = 2d;
            // The "!" prefix negates the bound value, so this bar hides while IsRenaming is true
            // and the edit bar takes its place.
            tabBar.Bind(Visual.IsVisibleProperty, new Binding("!IsRenaming"));

            var tabButton = new Button();
            tabBar.Children.Add(tabButton);
            tabButton.Bind(ContentControl.ContentProperty, new Binding("Name"));
            tabButton.Bind(Button.CommandProperty, new Binding("SelectCommand"));
            tabButton.Classes.Add("invtab");
            // Adds or removes the "active" style class as IsActive changes, so styles can mark the
            // current tab.
            tabButton.BindClass("active", new Binding("IsActive"), null);

            var renameButton = new Button();
            tabBar.Children.Add(renameButton);
            renameButton.Content = "✎";
            renameButton.Classes.Add("tabedit");
            renameButton.Bind(Button.CommandProperty, new Binding("BeginRenameCommand"));
            ToolTip.SetTip(renameButton, "Rename tab");

            var filterButton = new Button();
            tabBar.Children.Add(filterButton);
            filterButton.Content = "⚙";
            filterButton.Classes.Add("tabedit");
            filterButton.Bind(Button.CommandProperty, new Binding("ConfigureFilterCommand"));
            ToolTip.SetTip(filterButton, "Configure auto-filter");

            var renameBar = new StackPanel();
            root.Children.Add(renameBar);
            renameBar.Orientation = Orientation.Horizontal;
            renameBar.Spacing = 2d;
            renameBar.Bind(Visual.IsVisibleProperty, new Binding("IsRenaming"));

            var renameBox = new TextBox();
            renameBar.Children.Add(renameBox);
            renameBox.Classes.Add("tabrename");
            // The rename text is held on the data context, which lets the save and cancel commands
            // work with it.
            renameBox.Bind(TextBox.TextProperty, new Binding("RenameText"));

            var saveButton = new Button();
            renameBar.Children.Add(saveButton);
            saveButton.Content = "✓";
            saveButton.Classes.Add("tabedit");
            saveButton.Bind(Button.CommandProperty, new Binding("CommitRenameCommand"));
            ToolTip.SetTip(saveButton, "Save");

            var cancelButton = new Button();
            renameBar.Children.Add(cancelButton);
            cancelButton.Content = "✕";
            cancelButton.Classes.Add("tabedit");
            cancelButton.Bind(Button.CommandProperty, new Binding("CancelRenameCommand"));
            ToolTip.SetTip(cancelButton, "Cancel");

            return root;
        }

        /// <summary>
        /// Each call builds a new instance, so a panel is never shared between item lists.
        /// </summary>
        public static object BuildItemsPanelA(IServiceProvider serviceProvider)
        {
            return new WrapPanel();
        }

        public static object BuildItemsPanelB(IServiceProvider serviceProvider)
        {
            return new WrapPanel();
        }

        public static object BuildItemsPanelC(IServiceProvider serviceProvider)
        {
            return new WrapPanel();
        }

        public static object BuildItemsPanelD(IServiceProvider serviceProvider)
        {
            return new WrapPanel();
        }
    }
}
