/*
 * Builds, in code instead of XAML, a clickable card for one target and binds every part of it to
 * the card's inherited DataContext by path, with no explicit binding source. A Button hosts a
 * Panel whose first child is a six-row Grid holding the content. The active badge, the stun
 * overlay and the stun timer are added to that Panel afterwards, so they draw on top of the Grid
 * in the order they are added. Drop entries come from BuildDropEntry through an item template, and
 * two elements carry their own looping opacity animations.
 */
using Avalonia;
using Avalonia.Animation;
using Avalonia.Animation.Easings;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Media.Imaging;
using Avalonia.Styling;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class ThievingView : UserControl
{
    /// <summary>
    /// Yields null when the key is not found or the resource is not an IBrush, so the property set
    /// from it stays at its default instead of throwing.
    /// </summary>
    private IBrush? ResourceBrush(string key) => this.FindResource(key) as IBrush;

    /// <summary>
    /// Returns a new control tree on each call, so cards never share elements. Clicking the card
    /// outside the name link runs SelectCommand, and all data comes from the DataContext the
    /// returned Button inherits.
    /// </summary>
    private Control BuildTargetCard()
    {
        Button card = new()
        {
            Theme = this.FindResource("CardButtonTheme") as ControlTheme,
            Width = 280
        };
        card.Bind(Button.CommandProperty, new Binding("SelectCommand"));

        // A Panel stacks all its children in one cell, so later children cover earlier ones; this
        // gives the overlays below their place above the layout.
        Panel root = new();
        card.Content = root;

        // The rows are: a 3-pixel accent strip, the header, the loot list, a 1-pixel divider, the
        // progress bar, and the picture, which takes all remaining height.
        Grid layout = new()
        {
            RowDefinitions = new RowDefinitions("3,Auto,Auto,1,Auto,*")
        };
        root.Children.Add(layout);

        Border accentStrip = new() { Height = 3 };
        Grid.SetRow(accentStrip, 0);
        accentStrip.Bind(Border.BackgroundProperty, new Binding("AccentBrush"));
        layout.Children.Add(accentStrip);

        StackPanel header = new()
        {
            Margin = new Thickness(12, 10, 12, 6),
            Spacing = 3
        };
        Grid.SetRow(header, 1);
        layout.Children.Add(header);

        // The star column lets the name shrink and trim with an ellipsis, while the Auto column
        // keeps the level badge at its full width.
        Grid titleRow = new()
        {
            ColumnDefinitions = new ColumnDefinitions("*,Auto")
        };
        header.Children.Add(titleRow);

        Button nameLink = new()
        {
            Theme = this.FindResource("InlineLinkButtonTheme") as ControlTheme,
            VerticalAlignment = VerticalAlignment.Center
        };
        Grid.SetColumn(nameLink, 0);
        nameLink.Bind(Button.CommandProperty, new Binding("ShowDetailsCommand"));
        // The link and the plain nameText below share column 0 and are toggled by HasDetails and
        // its negation "!HasDetails", so exactly one of them shows the name.
        nameLink.Bind(Visual.IsVisibleProperty, new Binding("HasDetails"));
        TextBlock linkText = new()
        {
            FontSize = 14,
            FontWeight = FontWeight.SemiBold,
            Foreground = ResourceBrush("SolretecTextBrush"),
            TextTrimming = TextTrimming.CharacterEllipsis
        };
        linkText.Bind(TextBlock.TextProperty, new Binding("Target.Name"));
        nameLink.Content = linkText;
        titleRow.Children.Add(nameLink);

        TextBlock nameText = new()
        {
            FontSize = 14,
            FontWeight = FontWeight.SemiBold,
            Foreground = ResourceBrush("SolretecTextBrush"),
            TextTrimming = TextTrimming.CharacterEllipsis,
            VerticalAlignment = VerticalAlignment.Center
        };
        Grid.SetColumn(nameText, 0);
        nameText.Bind(TextBlock.TextProperty, new Binding("Target.Name"));
        nameText.Bind(Visual.IsVisibleProperty, new Binding("!HasDetails"));
        titleRow.Children.Add(nameText);

        Border levelBadge = new()
        {
            CornerRadius = new CornerRadius(3),
            Padding = new Thickness(6, 2, 6, 2),
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(6, 0, 0, 0)
        };
        Grid.SetColumn(levelBadge, 1);
        // The badge uses the same AccentBrush as the top strip, so the two always share a colour.
        levelBadge.Bind(Border.BackgroundProperty, new Binding("AccentBrush"));
        TextBlock levelText = new()
        {
            FontSize = 11,
            FontWeight = FontWeight.SemiBold,
            Foreground = new ImmutableSolidColorBrush(0xFFFFFFFF)
        };
        levelText.Bind(TextBlock.TextProperty, new Binding("LevelText"));
        levelBadge.Child = levelText;
        titleRow.Children.Add(levelBadge);

        TextBlock successText = new()
        {
            FontSize = 11,
            Foreground = ResourceBrush("SolretecTextMutedBrush")
        };
        successText.Bind(TextBlock.TextProperty, new Binding("SuccessText"));
        // Success and XP lines appear on IsUnlocked and the requirement line on IsLocked; these
        // are two separate properties and nothing here derives one from the other.
        successText.Bind(Visual.IsVisibleProperty, new Binding("IsUnlocked"));
        header.Children.Add(successText);

        TextBlock requirementText = new()
        {
            FontSize = 11,
            Foreground = ResourceBrush("SolretecTextMutedBrush")
        };
        requirementText.Bind(TextBlock.TextProperty, new Binding("RequirementText"));
        requirementText.Bind(Visual.IsVisibleProperty, new Binding("IsLocked"));
        header.Children.Add(requirementText);

        TextBlock xpText = new()
        {
            FontSize = 11,
            Foreground = ResourceBrush("SolretecTextMutedBrush")
        };
        xpText.Bind(TextBlock.TextProperty, new Binding("XpText"));
        xpText.Bind(Visual.IsVisibleProperty, new Binding("IsUnlocked"));
        header.Children.Add(xpText);

        TextBlock descriptionText = new()
        {
            FontSize = 11,
            FontStyle = FontStyle.Italic,
            Foreground = ResourceBrush("SolretecLabelBrush"),
            TextWrapping = TextWrapping.Wrap
        };
        descriptionText.Bind(TextBlock.TextProperty, new Binding("Description"));
        header.Children.Add(descriptionText);

        StackPanel lootPanel = new()
        {
            Margin = new Thickness(12, 0, 12, 8),
            Spacing = 2
        };
        Grid.SetRow(lootPanel, 2);
        layout.Children.Add(lootPanel);

        // A fixed caption that is not bound, so it shows even when Drops is empty.
        lootPanel.Children.Add(new TextBlock
        {
            Text = "LOOT TABLE",
            FontSize = 9,
            FontWeight = FontWeight.SemiBold,
            LetterSpacing = 1,
            Foreground = ResourceBrush("SolretecLabelBrush"),
            Margin = new Thickness(0, 0, 0, 4)
        });

        // The template ignores both lambda arguments, because ItemsControl gives each generated
        // control its DropEntryViewModel as DataContext, and the bindings inside BuildDropEntry
        // resolve against it. FuncDataTemplate<DropEntryViewModel> matches only items of that
        // type.
        ItemsControl drops = new()
        {
            ItemTemplate = new FuncDataTemplate<DropEntryViewModel>((_, _) => BuildDropEntry())
        };
        drops.Bind(ItemsControl.ItemsSourceProperty, new Binding("Drops"));
        lootPanel.Children.Add(drops);

        // No Height is set, so the rectangle stretches to fill the 1-pixel grid row, and that row
        // alone sets the line's thickness.
        Rectangle divider = new()
        {
            Fill = ResourceBrush("SolretecBorderBrush"),
            Margin = new Thickness(12, 0, 12, 0)
        };
        Grid.SetRow(divider, 3);
        layout.Children.Add(divider);

        // With a range of 0 to 1, Progress must be a fraction: 0.25 fills a quarter of the bar.
        // The ProgressBar coerces values outside the range to the nearest limit.
        ProgressBar progress = new()
        {
            Minimum = 0,
            Maximum = 1,
            Height = 5,
            Margin = new Thickness(14, 8, 14, 4),
            CornerRadius = new CornerRadius(2),
            Foreground = ResourceBrush("SolretecAccentBrush"),
            Background = new ImmutableSolidColorBrush(0xFF2A2330)
        };
        Grid.SetRow(progress, 4);
        progress.Bind(ProgressBar.ValueProperty, new Binding("Progress"));
        layout.Children.Add(progress);

        // MinHeight keeps the last row at least 160 pixels tall, so the card keeps its size when
        // neither the image nor the placeholder is visible.
        Panel picturePanel = new()
        {
            MinHeight = 160,
            Margin = new Thickness(12, 4, 12, 12)
        };
        Grid.SetRow(picturePanel, 5);
        layout.Children.Add(picturePanel);

        Image picture = new()
        {
            Stretch = Stretch.Uniform,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center
        };
        // High-quality interpolation smooths the bitmap when Uniform stretch scales it to a size
        // other than its own.
        RenderOptions.SetBitmapInterpolationMode(picture, BitmapInterpolationMode.HighQuality);
        picture.Bind(Image.SourceProperty, new Binding("Image"));
        picture.Bind(Visual.IsVisibleProperty, new Binding("HasImage"));
        picturePanel.Children.Add(picture);

        // The placeholder shares the picture's cell. Its visibility comes from ShowPlaceholder,
        // not from the negation of HasImage, so the two are bound independently.
        Border placeholder = new()
        {
            Background = ResourceBrush("SolretecIconBgBrush"),
            CornerRadius = new CornerRadius(4)
        };
        placeholder.Bind(Visual.IsVisibleProperty, new Binding("ShowPlaceholder"));
        picturePanel.Children.Add(placeholder);

        // Placed in root rather than layout so it floats over the card's top-right corner. Hit
        // testing is off, so a click on the "Stop" badge falls through to the card and runs
        // SelectCommand.
        Border activeBadge = new()
        {
            IsHitTestVisible = false,
            HorizontalAlignment = HorizontalAlignment.Right,
            VerticalAlignment = VerticalAlignment.Top,
            Margin = new Thickness(0, 10, 10, 0),
            Background = new ImmutableSolidColorBrush(0xDD0D0B12),
            CornerRadius = new CornerRadius(10),
            Padding = new Thickness(7, 3, 7, 3)
        };
        activeBadge.Bind(Visual.IsVisibleProperty, new Binding("IsActive"));
        root.Children.Add(activeBadge);

        StackPanel activeContent = new()
        {
            Orientation = Orientation.Horizontal,
            Spacing = 5
        };
        activeBadge.Child = activeContent;

        Border activeDot = new()
        {
            Width = 6,
            Height = 6,
            CornerRadius = new CornerRadius(3),
            Background = ResourceBrush("SolretecAccentBrush"),
            VerticalAlignment = VerticalAlignment.Center
        };
        // The style lives in the dot's own Styles and selects its own class, so the animation
        // applies only to this element; without the class the selector would never match.
        activeDot.Classes.Add("active-dot");
        activeDot.Styles.Add(new Style(x => x.OfType<Border>().Class("active-dot"))
        {
            Animations =
            {
                new Animation
                {
                    // With Alternate playback and infinite repeats, opacity eases from 0.3 up to 1
                    // over one second and back over the next, so one full pulse takes two seconds.
                    Duration = TimeSpan.FromSeconds(1),
                    IterationCount = IterationCount.Infinite,
                    PlaybackDirection = PlaybackDirection.Alternate,
                    Easing = new SineEaseInOut(),
                    Children =
                    {
                        new KeyFrame
                        {
                            Cue = new Cue(0),
                            Setters = { new Setter(Visual.OpacityProperty, 0.3) }
                        },
                        new KeyFrame
                        {
                            Cue = new Cue(1),
                            Setters = { new Setter(Visual.OpacityProperty, 1d) }
                        }
                    }
                }
            }
        });
        activeContent.Children.Add(activeDot);

        activeContent.Children.Add(new TextBlock
        {
            Text = "Stop",
            FontSize = 10,
            FontWeight = FontWeight.SemiBold,
            Foreground = ResourceBrush("SolretecTextMutedBrush"),
            VerticalAlignment = VerticalAlignment.Center
        });

        // With default stretching the overlay covers the whole card. Its gradient runs from the
        // top edge, at relative y 0, to the bottom edge, at 1.
        Border stunOverlay = new()
        {
            IsHitTestVisible = false,
            BorderThickness = new Thickness(1.5),
            Background = new LinearGradientBrush
            {
                StartPoint = new RelativePoint(0.5, 0, RelativeUnit.Relative),
                EndPoint = new RelativePoint(0.5, 1, RelativeUnit.Relative),
                GradientStops =
                {
                    new GradientStop(Color.FromUInt32(0x00FF2020), 0),
                    new GradientStop(Color.FromUInt32(0x22FF1010), 1)
                }
            }
        };
        stunOverlay.Classes.Add("stun-overlay");
        // The overlay shows only while IsStunned is true. Because hit testing is off, the card can
        // still be clicked through it.
        stunOverlay.Bind(Visual.IsVisibleProperty, new Binding("IsStunned"));
        stunOverlay.Styles.Add(new Style(x => x.OfType<Border>().Class("stun-overlay"))
        {
            Animations =
            {
                new Animation
                {
                    // Over 1.1 seconds the overlay's opacity rises from 0.45 to 1 and its border
                    // brush moves between the two keyframe brushes; Alternate playback then
                    // reverses both, giving a 2.2-second cycle.
                    Duration = TimeSpan.FromSeconds(1.1),
                    IterationCount = IterationCount.Infinite,
                    PlaybackDirection = PlaybackDirection.Alternate,
                    Easing = new SineEaseInOut(),
                    Children =
                    {
                        new KeyFrame
                        {
                            Cue = new Cue(0),
                            Setters =
                            {
                                new Setter(Visual.OpacityProperty, 0.45),
                                new Setter(Border.BorderBrushProperty, new ImmutableSolidColorBrush(0x35DC143C))
                            }
                        },
                        new KeyFrame
                        {
                            Cue = new Cue(1),
                            Setters =
                            {
                                new Setter(Visual.OpacityProperty, 1d),
                                new Setter(Border.BorderBrushProperty, new ImmutableSolidColorBrush(0x90DC143C))
                            }
                        }
                    }
                }
            }
        });
        // Bottom alignment plus a 14-pixel bottom margin keeps the label clear of the card's lower
        // edge, inside the overlay.
        stunOverlay.Child = new TextBlock
        {
            Text = "Caught",
            VerticalAlignment = VerticalAlignment.Bottom,
            HorizontalAlignment = HorizontalAlignment.Center,
            Margin = new Thickness(0, 0, 0, 14),
            FontSize = 11,
            FontWeight = FontWeight.SemiBold,
            Foreground = new ImmutableSolidColorBrush(0xCCDC143C),
            LetterSpacing = 1.5
        };
        root.Children.Add(stunOverlay);

        // Centred over the whole card and bound to ShowStunTimer, not IsStunned, so it can show or
        // hide independently of the red overlay. Added last, so it draws above everything else.
        Border stunTimer = new()
        {
            IsHitTestVisible = false,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            Background = new ImmutableSolidColorBrush(0xEE3A1414),
            CornerRadius = new CornerRadius(10),
            Padding = new Thickness(10, 4, 10, 4)
        };
        stunTimer.Bind(Visual.IsVisibleProperty, new Binding("ShowStunTimer"));
        TextBlock stunTimerText = new()
        {
            FontSize = 11,
            FontWeight = FontWeight.SemiBold,
            Foreground = new ImmutableSolidColorBrush(0xFFFF8A80)
        };
        stunTimerText.Bind(TextBlock.TextProperty, new Binding("StunTimeText"));
        stunTimer.Child = stunTimerText;
        root.Children.Add(stunTimer);

        // The Button itself is returned, so the caller sets the DataContext and places it; every
        // binding above resolves once that context arrives.
        return card;
    }
}
