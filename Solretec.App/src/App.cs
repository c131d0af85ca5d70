/*
 * Builds one card control in code. The control is an outer button whose whole surface runs
 * SelectCommand, and it holds a seven-row grid: an accent strip, a title header with bonus and
 * rarity badges, a stats tray, a timer bar, a time-left line, an effects list and an image area
 * with a locked overlay. None of the bindings sets a source, so each one resolves against the data
 * context the card receives. The property names it expects, such as Card.Name, RarityBrush,
 * HasBonus and TimerProgress, form the contract with that item. Two local helpers, Label and
 * Value, place text into the tray, and Resource looks up shared brushes and themes through the
 * context created first.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using Solretec.App.ViewModels;

namespace Solretec.App
{
    public partial class App
    {
        private partial class XamlClosure_1
        {
            public static object Build_37(IServiceProvider e)
            {
                // The context is created once and captured by Resource and by the four template
                // lambdas below, so every lookup and every later template build uses the same
                // provider.
                var context = CreateContext(e);

                // Looks up a static resource by key each time it is called; callers cast with as,
                // so a key whose resource is of another type assigns null to that property instead
                // of throwing.
                object? Resource(string key) => new StaticResourceExtension(key).ProvideValue(context);

                // Makes a small caption for row 0 of the tray, above the value in row 1 of the
                // same column. With alignRight true, as for OUTPUT, OWNED and XP, it right-aligns
                // and adds a 10-unit left margin so the Auto columns keep a gap between them.
                // INGREDIENTS passes false and stays left in the star column.
                TextBlock Label(string text, int column, bool alignRight)
                {
                    var label = new TextBlock
                    {
                        Text = text,
                        FontSize = 9,
                        FontWeight = FontWeight.SemiBold,
                        Foreground = Resource("SolretecLabelBrush") as IBrush
                    };
                    Grid.SetRow(label, 0);
                    Grid.SetColumn(label, column);
                    if (alignRight)
                    {
                        label.HorizontalAlignment = HorizontalAlignment.Right;
                        label.Margin = new Thickness(10, 0, 0, 0);
                    }
                    return label;
                }

                // Makes the larger value text for row 1 of the tray, always right-aligned with the
                // same 10-unit gap as the right-hand captions. Its text is bound to the given path
                // and its colour comes from the given key; for example, Value("Card.Xp", 3,
                // "SolretecAccentBrush") shows XP in the accent brush under the XP caption.
                TextBlock Value(string path, int column, string brushKey)
                {
                    var value = new TextBlock
                    {
                        VerticalAlignment = VerticalAlignment.Center,
                        FontSize = 15,
                        FontWeight = FontWeight.SemiBold,
                        Foreground = Resource(brushKey) as IBrush,
                        HorizontalAlignment = HorizontalAlignment.Right,
                        Margin = new Thickness(10, 0, 0, 0)
                    };
                    Grid.SetRow(value, 1);
                    Grid.SetColumn(value, column);
                    value.Bind(TextBlock.TextProperty, new Binding(path));
                    return value;
                }

                // The button is the root handed back to the caller. Its command and opacity bind
                // to the item, so the whole card can be selected and dimmed, and the fixed width
                // of 280 gives every card the same width.
                var button = new Button();
                button.Theme = Resource("CardButtonTheme") as ControlTheme;
                button.Bind(Button.CommandProperty, new Binding("SelectCommand"));
                button.Bind(Visual.OpacityProperty, new Binding("CardOpacity"));
                button.Width = 280;

                var panel = new Panel();
                button.Content = panel;

                // Row 0 is a fixed 3-unit row matching the accent strip's height, and rows 1 to 5
                // size to their content. The star row 6 takes the remaining height, so with
                // MinHeight 440 the image area stays at the bottom even when optional rows are
                // hidden.
                var layout = new Grid
                {
                    RowDefinitions = new RowDefinitions("3,Auto,Auto,Auto,Auto,Auto,*"),
                    MinHeight = 440
                };
                panel.Children.Add(layout);

                var accentStrip = new Border { Height = 3 };
                Grid.SetRow(accentStrip, 0);
                accentStrip.Bind(Border.BackgroundProperty, new Binding("RarityBrush"));
                layout.Children.Add(accentStrip);

                var header = new StackPanel
                {
                    Margin = new Thickness(14, 12, 14, 8),
                    Spacing = 3
                };
                Grid.SetRow(header, 1);
                layout.Children.Add(header);

                // The title column is star-sized, so a long name is trimmed with an ellipsis
                // instead of pushing the two Auto badge columns out of view.
                var titleRow = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto") };
                header.Children.Add(titleRow);

                // The title is its own button bound to ShowDetailsCommand, separate from the
                // card's SelectCommand.
                var titleButton = new Button();
                Grid.SetColumn(titleButton, 0);
                titleButton.Theme = Resource("InlineLinkButtonTheme") as ControlTheme;
                titleButton.Bind(Button.CommandProperty, new Binding("ShowDetailsCommand"));
                titleRow.Children.Add(titleButton);

                var title = new TextBlock
                {
                    FontSize = 15,
                    FontWeight = FontWeight.SemiBold,
                    Foreground = Resource("SolretecTextBrush") as IBrush,
                    TextTrimming = TextTrimming.CharacterEllipsis
                };
                title.Bind(TextBlock.TextProperty, new Binding("Card.Name"));
                titleButton.Content = title;

                var bonusBadge = new Border
                {
                    Background = new ImmutableSolidColorBrush(0x26D8A657),
                    CornerRadius = new CornerRadius(3),
                    Padding = new Thickness(6, 2),
                    VerticalAlignment = VerticalAlignment.Center,
                    Margin = new Thickness(6, 0, 0, 0)
                };
                Grid.SetColumn(bonusBadge, 1);
                // HasBonus drives both this badge and the bonus description line below, so the two
                // appear and disappear together.
                bonusBadge.Bind(Visual.IsVisibleProperty, new Binding("HasBonus"));
                bonusBadge.Bind(ToolTip.TipProperty, new Binding("BonusTooltip"));
                titleRow.Children.Add(bonusBadge);

                var bonusText = new TextBlock
                {
                    FontSize = 11,
                    FontWeight = FontWeight.SemiBold,
                    Foreground = new ImmutableSolidColorBrush(0xFFD8A657)
                };
                // A BonusValue of 3, for example, is shown as ✦3.
                bonusText.Bind(TextBlock.TextProperty, new Binding("BonusValue") { StringFormat = "✦{0}" });
                bonusBadge.Child = bonusText;

                var rarityBadge = new Border
                {
                    CornerRadius = new CornerRadius(3),
                    Padding = new Thickness(6, 2),
                    VerticalAlignment = VerticalAlignment.Center,
                    Margin = new Thickness(6, 0, 0, 0)
                };
                Grid.SetColumn(rarityBadge, 2);
                // The badge shares RarityBrush with the accent strip at the top, so both show the
                // same colour.
                rarityBadge.Bind(Border.BackgroundProperty, new Binding("RarityBrush"));
                titleRow.Children.Add(rarityBadge);

                var rarityText = new TextBlock
                {
                    FontSize = 11,
                    FontWeight = FontWeight.SemiBold,
                    Foreground = new ImmutableSolidColorBrush(0xFFFFFFFF)
                };
                rarityText.Bind(TextBlock.TextProperty, new Binding("RarityLabel"));
                rarityBadge.Child = rarityText;

                var bonusDescription = new TextBlock
                {
                    FontSize = 11,
                    Foreground = Resource("SolretecTextMutedBrush") as IBrush
                };
                bonusDescription.Bind(TextBlock.TextProperty, new Binding("BonusDescription"));
                bonusDescription.Bind(Visual.IsVisibleProperty, new Binding("HasBonus"));
                header.Children.Add(bonusDescription);

                var statusText = new TextBlock
                {
                    FontSize = 11,
                    Foreground = Resource("SolretecTextMutedBrush") as IBrush
                };
                statusText.Bind(TextBlock.TextProperty, new Binding("StatusText"));
                // While HasStatusText is false the line is invisible and takes no space in the
                // header stack.
                statusText.Bind(Visual.IsVisibleProperty, new Binding("HasStatusText"));
                header.Children.Add(statusText);

                // Captions sit in row 0 and values in row 1. The star column 0 holds the
                // ingredients list, and the three Auto columns hold output, owned count and XP.
                var tray = new Grid
                {
                    Margin = new Thickness(14, 0, 14, 10),
                    ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto,Auto"),
                    RowDefinitions = new RowDefinitions("Auto,Auto")
                };
                Grid.SetRow(tray, 2);
                layout.Children.Add(tray);

                var ingredientsLabel = Label("INGREDIENTS", 0, false);
                ingredientsLabel.Bind(Visual.IsVisibleProperty, new Binding("HasIngredients"));
                tray.Children.Add(ingredientsLabel);

                // The list's panel is built by Build_38, and each item whose data is an
                // IngredientViewModel is built by Build_39, both using the shared context.
                var ingredients = new ItemsControl
                {
                    VerticalAlignment = VerticalAlignment.Center,
                    Margin = new Thickness(0, 5, 0, 0),
                    ItemsPanel = new FuncTemplate<Panel>(() => (Panel)Build_38(context)),
                    ItemTemplate = new FuncDataTemplate<IngredientViewModel>((_, _) => (Control)Build_39(context))
                };
                Grid.SetRow(ingredients, 1);
                Grid.SetColumn(ingredients, 0);
                ingredients.Bind(ItemsControl.ItemsSourceProperty, new Binding("Ingredients"));
                ingredients.Bind(Visual.IsVisibleProperty, new Binding("HasIngredients"));
                tray.Children.Add(ingredients);

                var outputLabel = Label("OUTPUT", 1, true);
                outputLabel.Bind(Visual.IsVisibleProperty, new Binding("HasOutput"));
                tray.Children.Add(outputLabel);

                var outputValue = Value("OutputText", 1, "SolretecTextBrush");
                outputValue.Bind(Visual.IsVisibleProperty, new Binding("HasOutput"));
                tray.Children.Add(outputValue);

                // OWNED and XP have no visibility binding, so they show on every card, while
                // INGREDIENTS and OUTPUT hide together with their values.
                tray.Children.Add(Label("OWNED", 2, true));
                tray.Children.Add(Value("OwnedCount", 2, "SolretecTextBrush"));

                tray.Children.Add(Label("XP", 3, true));
                tray.Children.Add(Value("Card.Xp", 3, "SolretecAccentBrush"));

                // The range is fixed at 0 to 1, so TimerProgress is read as a fraction: 0.25 fills
                // a quarter of the bar.
                var timerBar = new ProgressBar
                {
                    Minimum = 0,
                    Maximum = 1,
                    Height = 5,
                    Margin = new Thickness(14, 0, 14, 12),
                    CornerRadius = new CornerRadius(2),
                    Foreground = Resource("SolretecAccentBrush") as IBrush,
                    Background = new ImmutableSolidColorBrush(0xFF2A2330)
                };
                Grid.SetRow(timerBar, 3);
                timerBar.Bind(ProgressBar.ValueProperty, new Binding("TimerProgress"));
                layout.Children.Add(timerBar);

                var timeLeft = new TextBlock
                {
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Margin = new Thickness(14, 0, 14, 8),
                    FontSize = 11,
                    Foreground = Resource("SolretecTextMutedBrush") as IBrush
                };
                Grid.SetRow(timeLeft, 4);
                // The bound value is inserted after the fixed text, so whatever string form
                // TotalTimeLeft produces follows "Total time left: ".
                timeLeft.Bind(TextBlock.TextProperty, new Binding("TotalTimeLeft") { StringFormat = "Total time left: {0}" });
                layout.Children.Add(timeLeft);

                var effects = new ItemsControl
                {
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Margin = new Thickness(14, 0, 14, 8),
                    ItemsPanel = new FuncTemplate<Panel>(() => (Panel)Build_40(context)),
                    ItemTemplate = new FuncDataTemplate<object>((_, _) => (Control)Build_41(context))
                };
                Grid.SetRow(effects, 5);
                effects.Bind(ItemsControl.ItemsSourceProperty, new Binding("Effects"));
                effects.Bind(Visual.IsVisibleProperty, new Binding("HasEffects"));
                layout.Children.Add(effects);

                var imageArea = new Panel
                {
                    Height = 200,
                    Margin = new Thickness(12, 0, 12, 12)
                };
                Grid.SetRow(imageArea, 6);
                layout.Children.Add(imageArea);

                var imagePlaceholder = new Border
                {
                    Background = Resource("SolretecIconBgBrush") as IBrush,
                    CornerRadius = new CornerRadius(4)
                };
                // The leading ! negates HasImage, so the placeholder and the image below are never
                // visible together; the placeholder fills the 200-unit area while there is no
                // image.
                imagePlaceholder.Bind(Visual.IsVisibleProperty, new Binding("!HasImage"));
                imageArea.Children.Add(imagePlaceholder);

                var image = new Image
                {
                    Stretch = Stretch.UniformToFill,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                };
                image.Bind(Image.SourceProperty, new Binding("Image"));
                image.Bind(Visual.IsVisibleProperty, new Binding("HasImage"));
                // UniformToFill scales the bitmap to cover the whole area and crops any overflow;
                // the interpolation mode sets how smoothly that scaling is drawn.
                RenderOptions.SetBitmapInterpolationMode(image, BitmapInterpolationMode.HighQuality);
                imageArea.Children.Add(image);

                var lockedOverlay = new Border
                {
                    IsHitTestVisible = false,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    Background = new ImmutableSolidColorBrush(0xEE3A1414),
                    CornerRadius = new CornerRadius(10),
                    Padding = new Thickness(10, 4)
                };
                // The overlay is added to the outer grid in row 6 rather than to the image area,
                // so it is centred over the whole row and drawn on top of the image. With hit
                // testing off, clicks pass through it to the card button.
                Grid.SetRow(lockedOverlay, 6);
                lockedOverlay.Bind(Visual.IsVisibleProperty, new Binding("IsLocked"));
                layout.Children.Add(lockedOverlay);

                var lockedText = new TextBlock
                {
                    FontSize = 11,
                    FontWeight = FontWeight.SemiBold,
                    Foreground = new ImmutableSolidColorBrush(0xFFFF8A80)
                };
                // The overlay shows LockReason whenever IsLocked is true, and its size follows the
                // text plus padding.
                lockedText.Bind(TextBlock.TextProperty, new Binding("LockReason"));
                lockedOverlay.Child = lockedText;

                return button;
            }
        }
    }
}
