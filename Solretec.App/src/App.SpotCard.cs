/*
 * Builds the control tree for one clickable 280-wide card that shows a gathering spot's state. The
 * root is a Button whose content is a Panel holding a six-row Grid and a centered overlay. All
 * changing values come from bindings by property path against the DataContext the card inherits,
 * so the tree serves any item object that exposes those names. Themes and brushes are resolved as
 * static resources through the service provider passed in. The node-time list gets its items panel
 * and item template from two sibling builders, called lazily with the same provider.
 */
using System;
using Avalonia;
using Avalonia.Animation;
using Avalonia.Animation.Easings;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using Solretec.App.ViewModels;

namespace Solretec.App {
    public partial class App : Application {
        private partial class XamlClosure_1 {
            /// <summary>
            /// Creates a new, unattached tree on every call and returns the root Button. Each
            /// resource is cast with an explicit cast, so a resource of the wrong type throws
            /// InvalidCastException here rather than failing later.
            /// </summary>
            public static object Build_27(IServiceProvider serviceProvider) {
                // Resolves one key per call against the given provider; call sites cast the
                // untyped result to the type the property needs.
                static object? Resource(IServiceProvider provider, string key) =>
                    new StaticResourceExtension(key).ProvideValue(provider);

                var card = new Button();
                card.Theme = (ControlTheme?)Resource(serviceProvider, "CardButtonTheme");
                card.Bind(Button.CommandProperty, new Binding("NavigateToGatheringCommand"));
                // IsEnabled is bound on its own, so a false NavigateToGatheringIsEnabled disables
                // the card even when the bound command could run.
                card.Bind(Button.IsEnabledProperty, new Binding("NavigateToGatheringIsEnabled"));
                card.Width = 280.0;

                // A Panel stacks its children in the same space, which lets the team overlay added
                // at the end sit over the whole grid; later children draw on top.
                var cardPanel = new Panel();
                card.Content = cardPanel;

                // Row 0 is fixed at 3 px for the colour strip and row 3 at 1 px for the separator.
                // Rows 1, 2 and 4 size to their content, and row 5 (star) gives the image area
                // whatever height is left.
                var cardGrid = new Grid {
                    RowDefinitions = new RowDefinitions("3,Auto,Auto,1,Auto,*")
                };
                cardPanel.Children.Add(cardGrid);

                var maturationStrip = new Border();
                Grid.SetRow(maturationStrip, 0);
                maturationStrip.Height = 3.0;
                // The same MaturationBrush also fills the timer badge, so the strip and the badge
                // always share a colour.
                maturationStrip.Bind(Border.BackgroundProperty, new Binding("MaturationBrush"));
                cardGrid.Children.Add(maturationStrip);

                var header = new StackPanel();
                Grid.SetRow(header, 1);
                header.Margin = new Thickness(12, 10, 12, 6);
                header.Spacing = 3.0;
                cardGrid.Children.Add(header);

                // The star column gives the title only the width the two Auto badge columns leave,
                // which is what lets the title's character-ellipsis trimming take effect.
                var titleRow = new Grid {
                    ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto")
                };
                header.Children.Add(titleRow);

                // The link button and the plain TextBlock below both occupy column 0 and show the
                // same text. Their visibility is bound to HasTitle and !HasTitle (the leading "!"
                // negates the value), so exactly one of them is shown: a clickable title when
                // HasTitle is true, plain text otherwise.
                var titleLink = new Button();
                Grid.SetColumn(titleLink, 0);
                titleLink.Theme = (ControlTheme?)Resource(serviceProvider, "InlineLinkButtonTheme");
                titleLink.Bind(Button.CommandProperty, new Binding("NavigateToTitleCommand"));
                titleLink.Bind(Visual.IsVisibleProperty, new Binding("HasTitle"));
                titleLink.VerticalAlignment = VerticalAlignment.Center;
                titleRow.Children.Add(titleLink);

                var titleLinkText = new TextBlock();
                titleLinkText.Bind(TextBlock.TextProperty, new Binding("Title.GatheringShortName"));
                titleLinkText.FontSize = 14.0;
                titleLinkText.FontWeight = FontWeight.SemiBold;
                titleLinkText.Foreground = (IBrush?)Resource(serviceProvider, "SolretecTextBrush");
                titleLinkText.TextTrimming = TextTrimming.CharacterEllipsis;
                titleLink.Content = titleLinkText;

                var titleText = new TextBlock();
                Grid.SetColumn(titleText, 0);
                titleText.Bind(TextBlock.TextProperty, new Binding("Title.GatheringShortName"));
                titleText.Bind(Visual.IsVisibleProperty, new Binding("!HasTitle"));
                titleText.FontSize = 14.0;
                titleText.FontWeight = FontWeight.SemiBold;
                titleText.Foreground = (IBrush?)Resource(serviceProvider, "SolretecTextBrush");
                titleText.TextTrimming = TextTrimming.CharacterEllipsis;
                titleText.VerticalAlignment = VerticalAlignment.Center;
                titleRow.Children.Add(titleText);

                // Shown only when IsHighlanders is true; its tooltip is bound to
                // HighlanderMembersDescription, so hovering lists whatever that property returns.
                var highlanderBadge = new Border();
                Grid.SetColumn(highlanderBadge, 1);
                highlanderBadge.Bind(Visual.IsVisibleProperty, new Binding("IsHighlanders"));
                highlanderBadge.Background = new ImmutableSolidColorBrush(651732567);
                highlanderBadge.CornerRadius = new CornerRadius(3);
                highlanderBadge.Padding = new Thickness(6, 2, 6, 2);
                highlanderBadge.VerticalAlignment = VerticalAlignment.Center;
                highlanderBadge.Margin = new Thickness(6, 0, 0, 0);
                highlanderBadge.Bind(ToolTip.TipProperty, new Binding("HighlanderMembersDescription"));
                titleRow.Children.Add(highlanderBadge);

                var highlanderCount = new TextBlock();
                // StringFormat prefixes the count with a star glyph; for example, a
                // HighlanderCount of 3 renders as "✦3".
                highlanderCount.Bind(TextBlock.TextProperty, new Binding("HighlanderCount") { StringFormat = "✦{0}" });
                highlanderCount.FontSize = 11.0;
                highlanderCount.FontWeight = FontWeight.SemiBold;
                highlanderCount.Foreground = new ImmutableSolidColorBrush(4292388439);
                highlanderBadge.Child = highlanderCount;

                // Unlike the highlander badge, the timer badge has no visibility binding, so it is
                // always shown, even when HardTimer is empty.
                var timerBadge = new Border();
                Grid.SetColumn(timerBadge, 2);
                timerBadge.Bind(Border.BackgroundProperty, new Binding("MaturationBrush"));
                timerBadge.CornerRadius = new CornerRadius(3);
                timerBadge.Padding = new Thickness(6, 2, 6, 2);
                timerBadge.VerticalAlignment = VerticalAlignment.Center;
                timerBadge.Margin = new Thickness(6, 0, 0, 0);
                titleRow.Children.Add(timerBadge);

                var hardTimer = new TextBlock();
                hardTimer.Bind(TextBlock.TextProperty, new Binding("HardTimer"));
                hardTimer.FontSize = 11.0;
                hardTimer.FontWeight = FontWeight.SemiBold;
                hardTimer.Foreground = new ImmutableSolidColorBrush(4294967295);
                timerBadge.Child = hardTimer;

                var highlanderSummary = new TextBlock();
                highlanderSummary.Bind(TextBlock.TextProperty, new Binding("HighlanderSummary"));
                highlanderSummary.Bind(Visual.IsVisibleProperty, new Binding("IsHighlanders"));
                highlanderSummary.FontSize = 11.0;
                highlanderSummary.Foreground = (IBrush?)Resource(serviceProvider, "SolretecTextMutedBrush");
                header.Children.Add(highlanderSummary);

                var locationText = new TextBlock();
                locationText.Bind(TextBlock.TextProperty, new Binding("DefaultPosLocDescription"));
                locationText.Bind(Visual.IsVisibleProperty, new Binding("HasStaticLocation"));
                locationText.FontSize = 11.0;
                locationText.Foreground = (IBrush?)Resource(serviceProvider, "SolretecTextMutedBrush");
                header.Children.Add(locationText);

                // The list is shown only while IsUnspoiled is true and draws its items from
                // AvailableNodeTimes.
                var nodeTimes = new ItemsControl();
                Grid.SetRow(nodeTimes, 2);
                nodeTimes.Margin = new Thickness(12, 0, 12, 6);
                nodeTimes.Bind(ItemsControl.ItemsSourceProperty, new Binding("AvailableNodeTimes"));
                nodeTimes.Bind(Visual.IsVisibleProperty, new Binding("IsUnspoiled"));
                // Build_28 is invoked whenever the ItemsControl asks for its items panel, so each
                // list gets its own Panel instance.
                nodeTimes.ItemsPanel = new FuncTemplate<Panel>(() => (Panel)Build_28(serviceProvider));
                // This template matches only items of type GatheringYieldViewModel. It ignores
                // both the item and the name scope it receives; the built control binds to the
                // item through its inherited DataContext.
                nodeTimes.ItemTemplate = new FuncDataTemplate<GatheringYieldViewModel>((item, nameScope) => (Control)Build_29(serviceProvider));
                cardGrid.Children.Add(nodeTimes);

                // The separator has no Height of its own; its thickness comes entirely from the
                // 1-pixel row it sits in.
                var separator = new Rectangle();
                Grid.SetRow(separator, 3);
                separator.Fill = (IBrush?)Resource(serviceProvider, "SolretecBorderBrush");
                separator.Margin = new Thickness(12, 0, 12, 0);
                cardGrid.Children.Add(separator);

                var maturation = new ProgressBar();
                Grid.SetRow(maturation, 4);
                // With the range fixed at 0 to 1, MaturationProgress is read as a fraction; for
                // example, 0.25 fills a quarter of the bar.
                maturation.Minimum = 0.0;
                maturation.Maximum = 1.0;
                maturation.Bind(ProgressBar.ValueProperty, new Binding("MaturationProgress"));
                maturation.Height = 5.0;
                maturation.Margin = new Thickness(14, 8, 14, 4);
                maturation.CornerRadius = new CornerRadius(2);
                maturation.Foreground = (IBrush?)Resource(serviceProvider, "SolretecAccentBrush");
                maturation.Background = new ImmutableSolidColorBrush(4280951600);
                cardGrid.Children.Add(maturation);

                // Image, fallback glyph and timed badge all share this one cell and overlap; the
                // badge, added last, draws above the other two.
                var imagePanel = new Panel();
                Grid.SetRow(imagePanel, 5);
                imagePanel.Margin = new Thickness(12, 4, 12, 12);
                cardGrid.Children.Add(imagePanel);

                var mainImage = new Image();
                mainImage.Bind(Image.SourceProperty, new Binding("MainImage"));
                // The image and the glyph take their visibility from two separate flags,
                // HasMainImage and ShowFallbackGlyph, not from one flag and its negation. Both can
                // therefore show at once, or neither.
                mainImage.Bind(Visual.IsVisibleProperty, new Binding("HasMainImage"));
                mainImage.Stretch = Stretch.Uniform;
                mainImage.HorizontalAlignment = HorizontalAlignment.Center;
                mainImage.VerticalAlignment = VerticalAlignment.Center;
                // Uniform stretch scales the bitmap to fit the cell, so high-quality interpolation
                // is requested to smooth the resampled image.
                RenderOptions.SetBitmapInterpolationMode(mainImage, BitmapInterpolationMode.HighQuality);
                imagePanel.Children.Add(mainImage);

                var fallbackGlyph = new TextBlock();
                fallbackGlyph.Bind(TextBlock.TextProperty, new Binding("FallbackGlyph"));
                fallbackGlyph.Bind(Visual.IsVisibleProperty, new Binding("ShowFallbackGlyph"));
                fallbackGlyph.FontSize = 42.0;
                fallbackGlyph.HorizontalAlignment = HorizontalAlignment.Center;
                fallbackGlyph.VerticalAlignment = VerticalAlignment.Center;
                imagePanel.Children.Add(fallbackGlyph);

                var timedBadge = new Border();
                timedBadge.Bind(Visual.IsVisibleProperty, new Binding("IsTimed"));
                // The badge ignores hit testing, so pointer presses on it fall through to the card
                // button underneath.
                timedBadge.IsHitTestVisible = false;
                timedBadge.HorizontalAlignment = HorizontalAlignment.Right;
                timedBadge.VerticalAlignment = VerticalAlignment.Top;
                timedBadge.Background = new ImmutableSolidColorBrush(3708619538);
                timedBadge.CornerRadius = new CornerRadius(10);
                timedBadge.Padding = new Thickness(7, 3, 7, 3);
                imagePanel.Children.Add(timedBadge);

                var timedContent = new StackPanel();
                timedContent.Orientation = Orientation.Horizontal;
                timedContent.Spacing = 5.0;
                timedBadge.Child = timedContent;

                var activeDot = new Border();
                activeDot.Classes.Add("active-dot");
                activeDot.Width = 6.0;
                activeDot.Height = 6.0;
                activeDot.CornerRadius = new CornerRadius(3);
                activeDot.Background = (IBrush?)Resource(serviceProvider, "SolretecAccentBrush");
                activeDot.VerticalAlignment = VerticalAlignment.Center;
                // The style is added to the dot's own Styles and matches Borders with the
                // "active-dot" class. It applies because the dot carries that class; removing the
                // class stops the pulse.
                var pulseStyle = new Style(x => x.OfType<Border>().Class("active-dot"));
                // The pulse runs for 1 second each way and repeats indefinitely. Alternate
                // playback takes opacity from 0.3 up to 1.0 and then back down, so one full pulse
                // lasts 2 seconds.
                var pulse = new Animation {
                    Duration = TimeSpan.FromSeconds(1),
                    IterationCount = IterationCount.Infinite,
                    PlaybackDirection = PlaybackDirection.Alternate,
                    Easing = new SineEaseInOut()
                };
                pulse.Children.Add(new KeyFrame {
                    Cue = new Cue(0.0),
                    Setters = { new Setter(Visual.OpacityProperty, 0.3) }
                });
                pulse.Children.Add(new KeyFrame {
                    Cue = new Cue(1.0),
                    Setters = { new Setter(Visual.OpacityProperty, 1.0) }
                });
                pulseStyle.Animations.Add(pulse);
                activeDot.Styles.Add(pulseStyle);
                timedContent.Children.Add(activeDot);

                var stopText = new TextBlock();
                // The label is fixed text rather than a binding, so it reads the same for every
                // item.
                stopText.Text = "Stop";
                stopText.FontSize = 10.0;
                stopText.FontWeight = FontWeight.SemiBold;
                stopText.Foreground = (IBrush?)Resource(serviceProvider, "SolretecTextMutedBrush");
                stopText.VerticalAlignment = VerticalAlignment.Center;
                timedContent.Children.Add(stopText);

                // The overlay is added to the outer Panel, not the Grid, so it is centered over
                // the whole card across all rows. It does not take hits, so clicks still reach the
                // card. It is shown only when IsTeam2 is true.
                var teamOverlay = new Border();
                teamOverlay.Bind(Visual.IsVisibleProperty, new Binding("IsTeam2"));
                teamOverlay.IsHitTestVisible = false;
                teamOverlay.HorizontalAlignment = HorizontalAlignment.Center;
                teamOverlay.VerticalAlignment = VerticalAlignment.Center;
                teamOverlay.Background = new ImmutableSolidColorBrush(3996783636);
                teamOverlay.CornerRadius = new CornerRadius(10);
                teamOverlay.Padding = new Thickness(10, 4, 10, 4);
                cardPanel.Children.Add(teamOverlay);

                var teamMemberName = new TextBlock();
                teamMemberName.Bind(TextBlock.TextProperty, new Binding("SelectedTeamMemberName"));
                teamMemberName.FontSize = 11.0;
                teamMemberName.FontWeight = FontWeight.SemiBold;
                teamMemberName.Foreground = new ImmutableSolidColorBrush(4294937216);
                teamOverlay.Child = teamMemberName;

                // The tree is returned unattached, and every binding resolves once the caller
                // places the card where a DataContext is inherited.
                return card;
            }
        }
    }
}
