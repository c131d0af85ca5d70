/*
 * Builds, in code, the visual for each sidebar entry bound to a SidebarItemViewModel.
 * BuildSidebarItemTemplate wraps BuildSidebarItemContent in a FuncDataTemplate, so each item gets
 * a fresh four-column grid holding an icon, a label, a pulsing dot shown while HasActiveAction is
 * true, and a badge. Values reach the controls only through bindings against the item's
 * DataContext. Brushes come from the current application's resources through FindBrush at build
 * time.
 */
using System;
using System.Globalization;
using Avalonia;
using Avalonia.Animation;
using Avalonia.Animation.Easings;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Styling;
using Solretec.App.ViewModels;

namespace Solretec.App;

public partial class App : Application
{
    private partial class SidebarItemTemplate
    {
        /// <summary>
        /// Both lambda arguments, the item and the name scope, are ignored, because every value
        /// arrives through bindings; each call of the template builds a new control tree.
        /// </summary>
        public static object BuildSidebarItemTemplate(IServiceProvider? serviceProvider)
        {
            return new FuncDataTemplate<SidebarItemViewModel>((_, _) => BuildSidebarItemContent());
        }

        public static Control BuildSidebarItemContent()
        {
            // Columns: a fixed 28px for the icon, a star column where the label takes the rest, an
            // auto column sized by the dot, and a fixed 32px for the badge; at width 200 with the
            // dot shown (7 + 8 margin = 15), the label gets 200 - 28 - 15 - 32 = 125.
            var grid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions
                {
                    new ColumnDefinition(28, GridUnitType.Pixel),
                    new ColumnDefinition(1, GridUnitType.Star),
                    new ColumnDefinition(0, GridUnitType.Auto),
                    new ColumnDefinition(32, GridUnitType.Pixel)
                }
            };

            grid.Children.Add(new TextBlock
            {
                [Grid.ColumnProperty] = 0,
                [!TextBlock.TextProperty] = new Binding(nameof(SidebarItemViewModel.Icon)),
                FontSize = 15,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center
            });

            // The brush is assigned as a plain value, not a dynamic resource, so a later change to
            // that resource does not reach existing items.
            grid.Children.Add(new TextBlock
            {
                [Grid.ColumnProperty] = 1,
                [!TextBlock.TextProperty] = new Binding(nameof(SidebarItemViewModel.Label)),
                FontSize = 13.5,
                Foreground = FindBrush("SolretecTextBrush"),
                VerticalAlignment = VerticalAlignment.Center
            });

            // The 3.5 corner radius is half of the 7px size, which makes the dot a circle; the 8px
            // right margin keeps it apart from the badge column.
            grid.Children.Add(new Border
            {
                [Grid.ColumnProperty] = 2,
                [!Visual.IsVisibleProperty] = new Binding(nameof(SidebarItemViewModel.HasActiveAction)),
                Classes = { "active-dot" },
                Width = 7,
                Height = 7,
                CornerRadius = new CornerRadius(3.5),
                Margin = new Thickness(0, 0, 8, 0),
                VerticalAlignment = VerticalAlignment.Center,
                Background = FindBrush("SolretecAccentBrush"),
                [ToolTip.TipProperty] = "Action running here",
                Styles =
                {
                    new Style(x => x.OfType<Border>().Class("active-dot"))
                    {
                        // The animation belongs to a style matching this border's own class, so it
                        // starts when the style applies to the dot.
                        Animations =
                        {
                            new Animation
                            {
                                // Alternate playback turns each one-second run back on itself:
                                // opacity goes 0.3 to 1, then 1 to 0.3, a full pulse every 2
                                // seconds, forever.
                                Duration = TimeSpan.FromSeconds(1),
                                IterationCount = IterationCount.Infinite,
                                PlaybackDirection = PlaybackDirection.Alternate,
                                Easing = new SineEaseInOut(),
                                Children =
                                {
                                    new KeyFrame
                                    {
                                        // Cues are parsed with the invariant culture, so the
                                        // percent strings read the same under any user locale.
                                        Cue = Cue.Parse("0%", CultureInfo.InvariantCulture),
                                        Setters = { new Setter(Visual.OpacityProperty, 0.3) }
                                    },
                                    new KeyFrame
                                    {
                                        Cue = Cue.Parse("100%", CultureInfo.InvariantCulture),
                                        Setters = { new Setter(Visual.OpacityProperty, 1d) }
                                    }
                                }
                            }
                        }
                    }
                }
            });

            // Text and visibility bind separately, so BadgeText is shown only while NeedsBadge is
            // true; the 12px right margin leaves 20px of the 32px column for the text.
            grid.Children.Add(new TextBlock
            {
                [Grid.ColumnProperty] = 3,
                [!TextBlock.TextProperty] = new Binding(nameof(SidebarItemViewModel.BadgeText)),
                [!Visual.IsVisibleProperty] = new Binding(nameof(SidebarItemViewModel.NeedsBadge)),
                FontSize = 12,
                FontWeight = FontWeight.SemiBold,
                Foreground = FindBrush("SolretecAccentBrush"),
                Margin = new Thickness(0, 0, 12, 0),
                HorizontalAlignment = HorizontalAlignment.Right,
                VerticalAlignment = VerticalAlignment.Center
            });

            return grid;
        }

        /// <summary>
        /// Returns null when there is no current application, the key is not found, or the resource
        /// is not a brush.
        /// </summary>
        private static IBrush? FindBrush(string key)
        {
            return Application.Current?.FindResource(key) as IBrush;
        }
    }
}
