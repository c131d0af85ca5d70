/*
 * Builds the gear-and-stats screen entirely in code. BuildLayout first adds button styles that
 * take effect through style classes, then assembles a title header over a two-column grid, with a
 * popup that follows the pointer laid over it. Almost every dynamic value is a binding resolved by
 * name against the DataContext. Examples are GearSets, Slots, PickerItems, StatLines and
 * IsHoverOpen, while the popup's content rebinds its own DataContext to HoveredItem. Theme brushes
 * are fetched through Resource and Brush once, while BuildLayout runs, and stored as plain values
 * rather than as dynamic resource references.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class GearView : UserControl
{
    /// <summary>
    /// A fixed ARGB colour shared by both warning banners. Being static and immutable, one instance
    /// serves every GearView, and it does not come from the theme resources.
    /// </summary>
    private static readonly IBrush WarningBrush = new ImmutableSolidColorBrush(0xFFB3543Fu);

    /// <summary>
    /// Looks the key up against the running application's current theme variant at the moment of
    /// the call. It returns null instead of throwing when there is no Application or the key is not
    /// found, so a missing resource simply leaves a setter or property with a null value.
    /// </summary>
    private static object? Resource(string key) =>
        Application.Current is { } app
        && app.TryGetResource(key, app.ActualThemeVariant, out object? value)
            ? value
            : null;

    /// <summary>
    /// The `as` cast makes a resource of some other type come back as null, exactly like a missing
    /// key. The property being assigned then receives null rather than failing.
    /// </summary>
    private static IBrush? Brush(string key) => Resource(key) as IBrush;

    // Builds the view's styles and control tree. Items panels and item
    // templates come from the Create* factories.
    private void BuildLayout()
    {
        // The view's own background. It is read once here, so a later theme change does not update
        // it through this assignment.
        Background = Brush("SolretecBgBrush");

        // Equipped-slot tiles are fixed 86×86 squares with zero padding, so their content fills
        // the whole tile. This style sets a 2-pixel border width but no border brush.
        Styles.Add(new Style(x => x.OfType<Button>().Class("gearslot"))
        {
            Setters =
            {
                new Setter(Layoutable.WidthProperty, 86d),
                new Setter(Layoutable.HeightProperty, 86d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(0)),
                new Setter(TemplatedControl.BackgroundProperty, Resource("SolretecIconBgBrush")),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(2)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(8)),
                new Setter(InputElement.CursorProperty, new Cursor(StandardCursorType.Hand)),
            }
        });
        // ":pointerover" matches the pseudo-class Avalonia sets while the pointer is over the
        // button. This style is added after the base gearslot style, so its background replaces
        // the icon background during hover.
        Styles.Add(new Style(x => x.OfType<Button>().Class("gearslot").Class(":pointerover"))
        {
            Setters =
            {
                new Setter(TemplatedControl.BackgroundProperty, Resource("SolretecCardBrush")),
            }
        });
        // Picker rows stretch both the button and its content horizontally, so each row spans the
        // full list width. With a transparent background and no border, the rows read as a plain
        // list until hovered.
        Styles.Add(new Style(x => x.OfType<Button>().Class("pickeritem"))
        {
            Setters =
            {
                new Setter(TemplatedControl.FontSizeProperty, 12d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(10, 8)),
                new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch),
                new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch),
                new Setter(TemplatedControl.BackgroundProperty, Brushes.Transparent),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                new Setter(TemplatedControl.ForegroundProperty, Resource("SolretecTextBrush")),
                new Setter(InputElement.CursorProperty, new Cursor(StandardCursorType.Hand)),
            }
        });
        // The hover highlight for picker rows reuses the same icon background brush that the slot
        // tiles use at rest.
        Styles.Add(new Style(x => x.OfType<Button>().Class("pickeritem").Class(":pointerover"))
        {
            Setters =
            {
                new Setter(TemplatedControl.BackgroundProperty, Resource("SolretecIconBgBrush")),
            }
        });
        // Rows carrying both pickeritem and locked are drawn at 45% opacity, but stay full-size in
        // the list.
        Styles.Add(new Style(x => x.OfType<Button>().Class("pickeritem").Class("locked"))
        {
            Setters =
            {
                new Setter(Visual.OpacityProperty, 0.45),
            }
        });
        // Added after the plain pickeritem hover style, so for locked rows the transparent
        // background wins. Hovering a locked row gives no highlight, only the hand cursor
        // inherited from the base style.
        Styles.Add(new Style(x => x.OfType<Button>().Class("pickeritem").Class("locked").Class(":pointerover"))
        {
            Setters =
            {
                new Setter(TemplatedControl.BackgroundProperty, Brushes.Transparent),
            }
        });
        // A corner radius of 15 is half of the 30×30 size, so each gear set button draws as a
        // circle. Its content is centred both ways so a short label sits in the middle.
        Styles.Add(new Style(x => x.OfType<Button>().Class("gearset"))
        {
            Setters =
            {
                new Setter(Layoutable.WidthProperty, 30d),
                new Setter(Layoutable.HeightProperty, 30d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(0)),
                new Setter(TemplatedControl.FontSizeProperty, 12d),
                new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center),
                new Setter(TemplatedControl.BackgroundProperty, Brushes.Transparent),
                new Setter(TemplatedControl.BorderBrushProperty, Resource("SolretecBorderBrush")),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(15)),
                new Setter(TemplatedControl.ForegroundProperty, Resource("SolretecTextMutedBrush")),
                new Setter(InputElement.CursorProperty, new Cursor(StandardCursorType.Hand)),
            }
        });
        // A button with both gearset and active keeps the base size and shape and swaps only the
        // background, border and text colours to the accent set.
        Styles.Add(new Style(x => x.OfType<Button>().Class("gearset").Class("active"))
        {
            Setters =
            {
                new Setter(TemplatedControl.BackgroundProperty, Resource("SolretecBorderAccentBrush")),
                new Setter(TemplatedControl.BorderBrushProperty, Resource("SolretecAccentBrush")),
                new Setter(TemplatedControl.ForegroundProperty, Resource("SolretecTextBrush")),
            }
        });

        // Left column: gear sets, equipped slots and the item picker.
        var gearColumn = new Border
        {
            [Grid.ColumnProperty] = 0,
            Background = Brush("SolretecPanelBrush"),
            BorderBrush = Brush("SolretecBorderBrush"),
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(8),
            Padding = new Thickness(20),
            Child = new ScrollViewer
            {
                Classes = { "ThinScrollbar" },
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Content = new StackPanel
                {
                    Spacing = 14,
                    Children =
                    {
                        new StackPanel
                        {
                            // Centres the label and the gear set buttons as one horizontal row
                            // above the slots.
                            Orientation = Orientation.Horizontal,
                            Spacing = 10,
                            HorizontalAlignment = HorizontalAlignment.Center,
                            Children =
                            {
                                new TextBlock
                                {
                                    // Vertical centring keeps this label level with the 30-pixel
                                    // circular gear set buttons placed beside it in the row.
                                    Text = "GEAR SETS",
                                    FontSize = 10.5,
                                    FontWeight = FontWeight.SemiBold,
                                    VerticalAlignment = VerticalAlignment.Center,
                                    Foreground = Brush("SolretecLabelBrush"),
                                },
                                new ItemsControl
                                {
                                    [!ItemsControl.ItemsSourceProperty] = new Binding("GearSets"),
                                    ItemsPanel = new FuncTemplate<Panel?>(CreateGearSetsPanel),
                                    ItemTemplate = new FuncDataTemplate<GearSetOptionViewModel>(CreateGearSetTemplate),
                                },
                            }
                        },
                        new TextBlock
                        {
                            Text = "EQUIPPED GEAR — CLICK TO UNEQUIP",
                            FontSize = 10.5,
                            FontWeight = FontWeight.SemiBold,
                            HorizontalAlignment = HorizontalAlignment.Center,
                            Foreground = Brush("SolretecLabelBrush"),
                        },
                        new ItemsControl
                        {
                            [!ItemsControl.ItemsSourceProperty] = new Binding("Slots"),
                            HorizontalAlignment = HorizontalAlignment.Center,
                            ItemsPanel = new FuncTemplate<Panel?>(CreateSlotsPanel),
                            ItemTemplate = new FuncDataTemplate<GearSlotViewModel>(CreateSlotTemplate),
                        },
                        new Border
                        {
                            [!IsVisibleProperty] = new Binding("IsPickerOpen"),
                            Background = Brush("SolretecCardBrush"),
                            BorderBrush = Brush("SolretecBorderAccentBrush"),
                            BorderThickness = new Thickness(1),
                            CornerRadius = new CornerRadius(6),
                            Padding = new Thickness(12),
                            Child = new StackPanel
                            {
                                Spacing = 8,
                                Children =
                                {
                                    new Grid
                                    {
                                        // The title column takes all remaining width while the
                                        // close button takes only what it needs, pinning the ✕ to
                                        // the right edge of the picker card.
                                        ColumnDefinitions = new ColumnDefinitions("*,Auto"),
                                        Children =
                                        {
                                            new TextBlock
                                            {
                                                // The empty-picker message below binds IsVisible to
                                                // !PickerItems.Count. The negation turns a count
                                                // into a boolean, so 0 items gives true and shows
                                                // the message, while 3 items gives false and hides
                                                // it.
                                                [Grid.ColumnProperty] = 0,
                                                [!TextBlock.TextProperty] = new Binding("PickerTitle"),
                                                FontSize = 12,
                                                FontWeight = FontWeight.SemiBold,
                                                Foreground = Brush("SolretecTextBrush"),
                                            },
                                            new Button
                                            {
                                                [Grid.ColumnProperty] = 1,
                                                Content = "✕",
                                                [!Button.CommandProperty] = new Binding("ClosePickerCommand"),
                                                Background = Brushes.Transparent,
                                                BorderThickness = new Thickness(0),
                                                Foreground = Brush("SolretecLabelBrush"),
                                                Cursor = new Cursor(StandardCursorType.Hand),
                                                Padding = new Thickness(4),
                                            },
                                        }
                                    },
                                    new TextBlock
                                    {
                                        Text = "Nothing in your inventory fits this slot yet.",
                                        [!IsVisibleProperty] = new Binding("!PickerItems.Count"),
                                        FontSize = 11,
                                        FontStyle = FontStyle.Italic,
                                        Foreground = Brush("SolretecTextMutedBrush"),
                                    },
                                    new ScrollViewer
                                    {
                                        MaxHeight = 280,
                                        Classes = { "ThinScrollbar" },
                                        VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                                        Content = new ItemsControl
                                        {
                                            [!ItemsControl.ItemsSourceProperty] = new Binding("PickerItems"),
                                            ItemTemplate = new FuncDataTemplate<GearPickerItemViewModel>(CreatePickerItemTemplate),
                                        },
                                    },
                                }
                            },
                        },
                    }
                },
            },
        };

        // Right column: swap warnings and the stats table.
        var statsColumn = new Border
        {
            [Grid.ColumnProperty] = 2,
            Background = Brush("SolretecPanelBrush"),
            BorderBrush = Brush("SolretecBorderBrush"),
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(8),
            Padding = new Thickness(20),
            VerticalAlignment = VerticalAlignment.Top,
            Child = new StackPanel
            {
                Spacing = 10,
                Children =
                {
                    new TextBlock
                    {
                        // The column's Top alignment lets this panel end after the stats table
                        // instead of stretching to the height of the gear column. The two warning
                        // banners below each have their own visibility flag, so either, both or
                        // neither can show, stacked in this order.
                        Text = "⚡ STATS & BONUSES",
                        FontSize = 10.5,
                        FontWeight = FontWeight.SemiBold,
                        Foreground = Brush("SolretecLabelBrush"),
                    },
                    new Border
                    {
                        [!IsVisibleProperty] = new Binding("ShowInventoryFullWarning"),
                        Background = WarningBrush,
                        CornerRadius = new CornerRadius(6),
                        Padding = new Thickness(10, 7),
                        Child = new TextBlock
                        {
                            Text = "Inventory full — couldn't complete the swap",
                            FontSize = 11.5,
                            FontWeight = FontWeight.SemiBold,
                            Foreground = Brushes.White,
                            TextWrapping = TextWrapping.Wrap,
                        },
                    },
                    new Border
                    {
                        [!IsVisibleProperty] = new Binding("ShowPouchMaxWarning"),
                        Background = WarningBrush,
                        CornerRadius = new CornerRadius(6),
                        Padding = new Thickness(10, 7),
                        Child = new TextBlock
                        {
                            Text = "This pouch is already stacked to its maximum charge (20x)",
                            FontSize = 11.5,
                            FontWeight = FontWeight.SemiBold,
                            Foreground = Brushes.White,
                            TextWrapping = TextWrapping.Wrap,
                        },
                    },
                    new Grid
                    {
                        ColumnDefinitions = new ColumnDefinitions("*,64,64,64,64"),
                        Margin = new Thickness(0, 0, 0, 2),
                        Children =
                        {
                            StatHeader(1, "Base"),
                            StatHeader(2, "Gear"),
                            StatHeader(3, "Prayer"),
                            StatHeader(4, "Total"),
                        }
                    },
                    new ItemsControl
                    {
                        [!ItemsControl.ItemsSourceProperty] = new Binding("StatLines"),
                        ItemTemplate = new FuncDataTemplate<GearStatLineViewModel>(CreateStatLineTemplate),
                    },
                }
            },
        };

        // Tooltip that follows the pointer over an item.
        var hoverPopup = new Popup
        {
            Name = "HoverPopup",
            [!Popup.IsOpenProperty] = new Binding("IsHoverOpen"),
            Placement = PlacementMode.Pointer,
            HorizontalOffset = 18,
            VerticalOffset = 18,
            IsLightDismissEnabled = false,
            IsHitTestVisible = false,
            Child = new Border
            {
                Width = 240,
                Background = Brush("SolretecPanelBrush"),
                BorderBrush = Brush("SolretecBorderAccentBrush"),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(8),
                Padding = new Thickness(16),
                Child = new Panel
                {
                    [!DataContextProperty] = new Binding("HoveredItem"),
                    Children =
                    {
                        new StackPanel
                        {
                            // Stacks three sections: the icon-and-name row, the regular bonuses,
                            // and the unique roll bonuses. The last two collapse when their flags
                            // are false.
                            Spacing = 10,
                            Children =
                            {
                                new StackPanel
                                {
                                    // Places the icon box to the left of the name, rarity and
                                    // badge text, spaced 10 apart.
                                    Orientation = Orientation.Horizontal,
                                    Spacing = 10,
                                    Children =
                                    {
                                        new Border
                                        {
                                            // The rarity colour is drawn as this box's 2-pixel
                                            // border. Inside, the Panel overlays the icon image
                                            // and the glyph text in the same space, with the glyph
                                            // drawn on top at 55% opacity. After the border and
                                            // the image's 6-pixel margin, the image gets 48 − 4 −
                                            // 12 = 32 pixels per side.
                                            Width = 48,
                                            Height = 48,
                                            Background = Brush("SolretecIconBgBrush"),
                                            [!Border.BorderBrushProperty] = new Binding("RarityBrush"),
                                            BorderThickness = new Thickness(2),
                                            CornerRadius = new CornerRadius(6),
                                            Child = new Panel
                                            {
                                                Children =
                                                {
                                                    CreateHoverIcon(),
                                                    new TextBlock
                                                    {
                                                        [!TextBlock.TextProperty] = new Binding("Glyph"),
                                                        [!IsVisibleProperty] = new Binding("ShowGlyph"),
                                                        FontSize = 20,
                                                        Opacity = 0.55,
                                                        HorizontalAlignment = HorizontalAlignment.Center,
                                                        VerticalAlignment = VerticalAlignment.Center,
                                                    },
                                                }
                                            },
                                        },
                                        new StackPanel
                                        {
                                            Spacing = 2,
                                            VerticalAlignment = VerticalAlignment.Center,
                                            Children =
                                            {
                                                new TextBlock
                                                {
                                                    // The popup is 240 wide, less a 1-pixel border and
                                                    // 16 padding on each side, which leaves 206. After
                                                    // the 48-pixel icon and 10 spacing, about 148
                                                    // remains. MaxWidth 150 therefore makes long names
                                                    // wrap instead of widening the fixed-width popup.
                                                    [!TextBlock.TextProperty] = new Binding("Name"),
                                                    FontSize = 13,
                                                    FontWeight = FontWeight.SemiBold,
                                                    TextWrapping = TextWrapping.Wrap,
                                                    MaxWidth = 150,
                                                    Foreground = Brush("SolretecTextBrush"),
                                                },
                                                new TextBlock
                                                {
                                                    [!TextBlock.TextProperty] = new Binding("RarityLabel"),
                                                    FontSize = 10.5,
                                                    [!TextBlock.ForegroundProperty] = new Binding("RarityBrush"),
                                                },
                                                new TextBlock
                                                {
                                                    Text = "✦ Unique Roll",
                                                    [!IsVisibleProperty] = new Binding("HasUniqueRoll"),
                                                    FontSize = 10.5,
                                                    FontWeight = FontWeight.SemiBold,
                                                    Foreground = Brush("SolretecAccentBrush"),
                                                },
                                            }
                                        },
                                    }
                                },
                                new Border
                                {
                                    BorderBrush = Brush("SolretecBorderBrush"),
                                    BorderThickness = new Thickness(0, 1, 0, 0),
                                    Padding = new Thickness(0, 8, 0, 0),
                                    [!IsVisibleProperty] = new Binding("HasBonuses"),
                                    Child = new ItemsControl
                                    {
                                        [!ItemsControl.ItemsSourceProperty] = new Binding("Bonuses"),
                                        ItemsPanel = new FuncTemplate<Panel?>(CreateBonusesPanel),
                                        ItemTemplate = new FuncDataTemplate<WikiStatBonusViewModel>(CreateBonusTemplate),
                                    },
                                },
                                new StackPanel
                                {
                                    Spacing = 4,
                                    [!IsVisibleProperty] = new Binding("HasUniqueRoll"),
                                    Children =
                                    {
                                        new TextBlock
                                        {
                                            // This section and the "✦ Unique Roll" badge above
                                            // both bind to HasUniqueRoll, so the badge and the
                                            // unique bonus list always appear or disappear
                                            // together.
                                            Text = "UNIQUE ROLL BONUSES",
                                            FontSize = 10,
                                            FontWeight = FontWeight.SemiBold,
                                            Foreground = Brush("SolretecLabelBrush"),
                                        },
                                        new ItemsControl
                                        {
                                            [!ItemsControl.ItemsSourceProperty] = new Binding("UniqueBonuses"),
                                            ItemsPanel = new FuncTemplate<Panel?>(CreateUniqueBonusesPanel),
                                            ItemTemplate = new FuncDataTemplate<WikiStatBonusViewModel>(CreateUniqueBonusTemplate),
                                        },
                                    }
                                },
                            }
                        },
                    }
                },
            },
        };

        // The root Panel overlays the popup on the DockPanel. Keeping the Popup as a child of the
        // view lets its bindings resolve against the view's DataContext, while the Popup itself
        // takes no room in the layout.
        Content = new Panel
        {
            Children =
            {
                new DockPanel
                {
                    // The header is docked to the top, and the grid, as the last child, fills the
                    // rest. The grid's "*,20,*" columns give the gear and stats columns equal
                    // widths with a fixed 20-pixel gutter; the gutter is column 1, which is why
                    // the stats column is placed in column 2.
                    Children =
                    {
                        new Border
                        {
                            // Only the bottom border is drawn, giving a single divider line
                            // between the title bar and the content below.
                            [DockPanel.DockProperty] = Dock.Top,
                            Background = Brush("SolretecPanelBrush"),
                            BorderBrush = Brush("SolretecBorderBrush"),
                            BorderThickness = new Thickness(0, 0, 0, 1),
                            Padding = new Thickness(28, 18, 28, 20),
                            Child = new TextBlock
                            {
                                Text = "Gear & Stats",
                                FontSize = 22,
                                FontWeight = FontWeight.SemiBold,
                                Foreground = Brush("SolretecTextBrush"),
                            },
                        },
                        new Grid
                        {
                            ColumnDefinitions = new ColumnDefinitions("*,20,*"),
                            Margin = new Thickness(28, 20),
                            Children = { gearColumn, statsColumn }
                        },
                    }
                },
                hoverPopup,
            }
        };

        // The tree is built in code with no markup loader, so the popup's Name alone does not put
        // it in a name scope. Registering it here makes "HoverPopup" resolvable through name
        // lookups on this view.
        var nameScope = new NameScope();
        // The string must match the Name given to the popup, otherwise a lookup by that name will
        // not find it.
        nameScope.Register("HoverPopup", hoverPopup);
        // Attaches the scope to this view, so name resolution for descendants reaches it.
        NameScope.SetNameScope(this, nameScope);
        // Called after the only registration, finalising the scope with that single name.
        nameScope.Complete();
    }

    /// <summary>
    /// The column indexes 1 to 4 line up with the numeric columns of "*,64,64,64,64" in the header
    /// grid, leaving column 0 empty above the stat names. Right alignment matches numbers laid out
    /// in 64-wide columns.
    /// </summary>
    private static TextBlock StatHeader(int column, string text) => new TextBlock
    {
        [Grid.ColumnProperty] = column,
        Text = text,
        FontSize = 10,
        HorizontalAlignment = HorizontalAlignment.Right,
        Foreground = Brush("SolretecLabelBrush"),
    };

    /// <summary>
    /// The bindings resolve against whatever DataContext the image inherits. Placed inside the
    /// popup, that is HoveredItem, so Icon and HasIcon are read from the hovered item. When HasIcon
    /// is false the image is hidden, and the overlaid glyph, controlled by ShowGlyph, can take its
    /// place.
    /// </summary>
    private static Image CreateHoverIcon()
    {
        // Uniform stretch scales the bitmap to fit the box while keeping its aspect ratio. A
        // non-square icon therefore leaves empty bands rather than being distorted.
        var icon = new Image
        {
            [!Image.SourceProperty] = new Binding("Icon"),
            [!IsVisibleProperty] = new Binding("HasIcon"),
            Stretch = Stretch.Uniform,
            Margin = new Thickness(6),
        };
        // This is an attached render option set on this image instance, so it must be applied
        // before the image is returned. It asks for smoother resampling when the bitmap is scaled
        // into the 32-pixel area.
        RenderOptions.SetBitmapInterpolationMode(icon, BitmapInterpolationMode.HighQuality);
        return icon;
    }
}
