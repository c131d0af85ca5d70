/*
 * Builds the wiki view's entire control tree in code: a search header docked at the top, a
 * navigation group list docked on the left, and a two-column body that holds a subcategory list
 * and a content grid. Each control gets its data through bindings to property paths on the
 * DataContext rather than through direct references. Named controls are registered in one
 * NameScope, which is attached to the view and completed only after the tree is built. The content
 * grid stacks a gallery and thirteen detail scroll viewers in a single cell, and each of them is
 * shown or hidden by its own boolean binding.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Styling;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class WikiView : UserControl
{
    /// <summary>
    /// Creates every child control and sets the view's Content, so it is meant to run once per view
    /// instance.
    /// </summary>
    private void BuildLayout()
    {
        // Controls are registered while they are created, so the scope has to exist before any of
        // them; it is attached to the view only at the end.
        var nameScope = new NameScope();

        Name = "WikiRoot";
        nameScope.Register("WikiRoot", this);
        // The lookup returns an object, so a missing key or a non-brush resource gives null and
        // leaves the background unset.
        Background = FindStaticResource("SolretecBgBrush") as IBrush;

        var root = new DockPanel();
        Content = root;

        // Search header
        var queryBox = new TextBox
        {
            PlaceholderText = "Search...",
            Background = Brushes.Transparent,
            BorderThickness = new Thickness(0),
            VerticalContentAlignment = VerticalAlignment.Center,
            Margin = new Thickness(12, 0, 12, 0),
        };
        // The binding is TwoWay so that typing writes back to Query; the clear button's visibility
        // also depends on that value.
        queryBox.Bind(TextBox.TextProperty, new Binding("Query") { Mode = BindingMode.TwoWay });

        var clearButton = new Button
        {
            Background = Brushes.Transparent,
            BorderThickness = new Thickness(0),
            Padding = new Thickness(6, 0, 6, 0),
            VerticalAlignment = VerticalAlignment.Center,
            Foreground = FindStaticResource("SolretecLabelBrush") as IBrush,
            Content = "✕",
        };
        clearButton.Bind(Button.CommandProperty, new Binding("ClearCommand"));
        // The button is hidden while Query is null or empty, so it appears only when there is text
        // to clear.
        clearButton.Bind(Visual.IsVisibleProperty, new Binding("Query") { Converter = StringConverters.IsNotNullOrEmpty });
        // InnerRightContent places the button inside the text box's frame, on its right edge.
        queryBox.InnerRightContent = clearButton;

        var header = new Border
        {
            Height = 44,
            Background = FindStaticResource("SolretecPanelBrush") as IBrush,
            BorderBrush = FindStaticResource("SolretecBorderBrush") as IBrush,
            BorderThickness = new Thickness(0, 0, 0, 1),
            Child = queryBox,
        };
        // Docked children are added before the body because a DockPanel gives its last child the
        // remaining space.
        DockPanel.SetDock(header, Dock.Top);
        root.Children.Add(header);

        // Navigation groups
        var navGroupsListBox = new ListBox
        {
            Name = "NavGroupsListBox",
            Background = Brushes.Transparent,
            BorderThickness = new Thickness(0),
            Padding = new Thickness(4, 8, 4, 8),
            ItemTemplate = new FuncDataTemplate<WikiNavGroupViewModel>((_, _) => BuildNavGroupItem()),
        };
        nameScope.Register("NavGroupsListBox", navGroupsListBox);
        // The item templates ignore their data arguments, so each built item gets its values from
        // the DataContext it inherits from its ListBoxItem.
        navGroupsListBox.Bind(ItemsControl.ItemsSourceProperty, new Binding("NavigationGroups"));
        // This is OneWay, so the highlight follows SelectedGroup but a click in this list does not
        // write back through this binding.
        navGroupsListBox.Bind(SelectingItemsControl.SelectedItemProperty, new Binding("SelectedGroup") { Mode = BindingMode.OneWay });
        // Removes the default item padding and stretches item content so each template fills the
        // full row width.
        navGroupsListBox.Styles.Add(new Style(x => x.OfType<ListBoxItem>())
        {
            Setters =
            {
                new Setter(TemplatedControl.PaddingProperty, new Thickness(0)),
                new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch),
            },
        });

        var navBorder = new Border
        {
            Width = 160,
            Background = FindStaticResource("SolretecPanelBrush") as IBrush,
            BorderBrush = FindStaticResource("SolretecBorderBrush") as IBrush,
            BorderThickness = new Thickness(0, 0, 1, 0),
            Child = navGroupsListBox,
        };
        DockPanel.SetDock(navBorder, Dock.Left);
        root.Children.Add(navBorder);

        // Body
        var body = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,*") };
        // Added last, so it fills whatever the header and the navigation column leave.
        root.Children.Add(body);

        var subcatListBox = new ListBox
        {
            Name = "SubcatListBox",
            Background = Brushes.Transparent,
            BorderThickness = new Thickness(0),
            Padding = new Thickness(4, 8, 4, 8),
            ItemTemplate = new FuncDataTemplate<WikiNavSubcategoryViewModel>((_, _) => BuildSubcategoryItem()),
        };
        nameScope.Register("SubcatListBox", subcatListBox);
        // The nested path follows the selected group; when SelectedGroup is null the path cannot
        // resolve and the list has no items.
        subcatListBox.Bind(ItemsControl.ItemsSourceProperty, new Binding("SelectedGroup.Subcategories"));
        // Unlike the group list, the selection here is TwoWay, so picking a subcategory updates
        // SelectedSubcategory directly.
        subcatListBox.Bind(SelectingItemsControl.SelectedItemProperty, new Binding("SelectedSubcategory") { Mode = BindingMode.TwoWay });

        var subcatBorder = new Border
        {
            Width = 200,
            Background = FindStaticResource("SolretecPanelBrush") as IBrush,
            BorderBrush = FindStaticResource("SolretecBorderBrush") as IBrush,
            BorderThickness = new Thickness(0, 0, 1, 0),
            Child = subcatListBox,
        };
        // The column is Auto-sized, so hiding this border collapses the column to zero and the
        // content grid takes the full width.
        subcatBorder.Bind(Visual.IsVisibleProperty, new Binding("IsBrowsingContent"));
        Grid.SetColumn(subcatBorder, 0);
        body.Children.Add(subcatBorder);

        // All children of this grid share one cell and overlap; the visibility bindings decide
        // which one is seen.
        var contentGrid = new Grid { Name = "ContentGrid" };
        nameScope.Register("ContentGrid", contentGrid);
        Grid.SetColumn(contentGrid, 1);
        body.Children.Add(contentGrid);

        // Gallery
        var backLabel = new TextBlock
        {
            FontSize = 13,
            Foreground = FindStaticResource("SolretecLabelBrush") as IBrush,
        };
        backLabel.Bind(TextBlock.TextProperty, new Binding("GoBackContentLabel"));

        var backButton = new Button
        {
            Background = Brushes.Transparent,
            BorderThickness = new Thickness(0),
            Padding = new Thickness(0),
            Margin = new Thickness(0, 0, 0, 12),
            HorizontalAlignment = HorizontalAlignment.Left,
            Cursor = new Cursor(StandardCursorType.Hand),
            Content = backLabel,
        };
        // The back button appears only when CanGoBackContent is true, and its label text comes
        // from GoBackContentLabel.
        backButton.Bind(Visual.IsVisibleProperty, new Binding("CanGoBackContent"));
        backButton.Bind(Button.CommandProperty, new Binding("GoBackContentCommand"));

        var groupedItems = new ItemsControl
        {
            ItemsPanel = new FuncTemplate<Panel?>(() => BuildGroupedItemsPanel()),
            ItemTemplate = new FuncDataTemplate<WikiItemViewModel>((_, _) => BuildGalleryItem()),
        };
        // Items are laid out by the panel from BuildGroupedItemsPanel and drawn with
        // BuildGalleryItem for each WikiItemViewModel.
        groupedItems.Bind(ItemsControl.ItemsSourceProperty, new Binding("GroupedItems"));

        var galleryPanel = new StackPanel();
        galleryPanel.Children.Add(backButton);
        galleryPanel.Children.Add(groupedItems);

        // Horizontal scrolling is disabled so the gallery is measured to the available width
        // instead of growing sideways.
        var galleryScrollViewer = new ScrollViewer
        {
            Name = "GalleryScrollViewer",
            HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            Padding = new Thickness(20),
            Content = galleryPanel,
        };
        nameScope.Register("GalleryScrollViewer", galleryScrollViewer);
        galleryScrollViewer.Bind(Visual.IsVisibleProperty, new Binding("ShowGallery"));
        contentGrid.Children.Add(galleryScrollViewer);

        // Detail views
        AddDetailView(contentGrid, nameScope, "ThievingTargetDetailScrollViewer", "IsThievingTargetDetailsContent", "ThievingTargetDetailContent",
            new FuncDataTemplate<WikiThievingTargetDetailViewModel>((_, _) => BuildThievingTargetDetail()));
        AddDetailView(contentGrid, nameScope, "AreaDetailScrollViewer", "IsAreaDetailsContent", "AreaDetailContent",
            new FuncDataTemplate<WikiAreaDetailViewModel>((_, _) => BuildAreaDetail()));
        AddDetailView(contentGrid, nameScope, "SlayerDetailScrollViewer", "IsSlayerDetailsContent", "SlayerDetailContent",
            new FuncDataTemplate<WikiSlayerDetailViewModel>((_, _) => BuildSlayerDetail()));
        AddDetailView(contentGrid, nameScope, "CombatMechanicsDetailScrollViewer", "IsCombatMechanicsDetailsContent", "CombatMechanicsDetailContent",
            new FuncDataTemplate<WikiCombatMechanicsDetailViewModel>((_, _) => BuildCombatMechanicsDetail()));
        // The auto-eat and XP-curve views reuse the combat mechanics view model type but render it
        // with different builders.
        AddDetailView(contentGrid, nameScope, "AutoEatDetailScrollViewer", "IsAutoEatDetailsContent", "AutoEatDetailContent",
            new FuncDataTemplate<WikiCombatMechanicsDetailViewModel>((_, _) => BuildAutoEatDetail()));
        AddDetailView(contentGrid, nameScope, "XpCurveDetailScrollViewer", "IsXpCurveDetailsContent", "XpCurveDetailContent",
            new FuncDataTemplate<WikiCombatMechanicsDetailViewModel>((_, _) => BuildXpCurveDetail()));
        AddDetailView(contentGrid, nameScope, "CompanionsDetailScrollViewer", "IsCompanionsDetailsContent", "CompanionsDetailContent",
            new FuncDataTemplate<WikiCompanionsDetailViewModel>((_, _) => BuildCompanionsDetail()));
        AddDetailView(contentGrid, nameScope, "HuntingDetailScrollViewer", "IsHuntingDetailsContent", "HuntingDetailContent",
            new FuncDataTemplate<WikiHuntingDetailViewModel>((_, _) => BuildHuntingDetail()));
        AddDetailView(contentGrid, nameScope, "MagicDetailScrollViewer", "IsMagicDetailsContent", "MagicDetailContent",
            new FuncDataTemplate<WikiMagicDetailViewModel>((_, _) => BuildMagicDetail()));
        AddDetailView(contentGrid, nameScope, "SpellDetailScrollViewer", "IsSpellDetailsContent", "SpellDetailContent",
            new FuncDataTemplate<WikiSpellViewModel>((_, _) => BuildSpellDetail()));
        AddDetailView(contentGrid, nameScope, "EnemyDetailScrollViewer", "IsEnemyDetailsContent", "EnemyDetailContent",
            new FuncDataTemplate<WikiEnemyViewModel>((_, _) => BuildEnemyDetail()));
        AddDetailView(contentGrid, nameScope, "BurnSkillDetailScrollViewer", "IsBurnSkillDetailsContent", "BurnSkillDetailContent",
            new FuncDataTemplate<WikiBurnSkillDetailViewModel>((_, _) => BuildBurnSkillDetail()));
        AddDetailView(contentGrid, nameScope, "ItemDetailScrollViewer", "IsItemDetailsContent", "ItemDetailContent",
            new FuncDataTemplate<WikiItemViewModel>((_, _) => BuildItemDetail()));

        // The scope is attached after all registrations, and Complete then closes it to further
        // registrations.
        NameScope.SetNameScope(this, nameScope);
        nameScope.Complete();
    }

    /// <summary>
    /// Wraps a templated presenter in a vertical scroll viewer and adds it to the shared content
    /// grid; a null name skips naming and registration.
    /// </summary>
    private static void AddDetailView(Grid grid, NameScope nameScope, string? name, string visibilityPath, string contentPath, IDataTemplate template)
    {
        // Top alignment keeps short content at the top of the scroll viewer instead of centering
        // it.
        var presenter = new ContentControl
        {
            VerticalAlignment = VerticalAlignment.Top,
            HorizontalAlignment = HorizontalAlignment.Stretch,
            ContentTemplate = template,
        };
        // The bound value is rendered through the supplied template, so the matching builder
        // method produces the visual tree for it.
        presenter.Bind(ContentControl.ContentProperty, new Binding(contentPath));

        var scrollViewer = new ScrollViewer
        {
            HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            Content = presenter,
        };
        if (name != null)
        {
            scrollViewer.Name = name;
            nameScope.Register(name, scrollViewer);
        }
        // Each detail view has its own visibility flag, so only the flag set to true makes its
        // view show over the others in the cell.
        scrollViewer.Bind(Visual.IsVisibleProperty, new Binding(visibilityPath));
        grid.Children.Add(scrollViewer);
    }

    /// <summary>
    /// Searches the view's own resource scope first, then falls back to the application's
    /// resources; null is returned when neither has the key or there is no current application.
    /// </summary>
    private object? FindStaticResource(string key) =>
        this.TryFindResource(key, out var value) ? value : Application.Current?.FindResource(key);
}
