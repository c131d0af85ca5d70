/*
 * Builds, in code, an entry card whose contents are all bound to properties of whatever
 * DataContext the card receives. Brushes come from named resources, while text, icon, level, rank
 * and opacity come from bindings. The IsFound flag decides what fills the right-hand cells: either
 * a level badge and a rank badge, or a "Not yet found" note.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Documents;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Solretec.App.Services;
using Solretec.App.Shared.Services;

namespace Solretec.App.Views
{
    public partial class WikiView : UserControl
    {
        public WikiView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets no DataContext of its own, so every binding below resolves against the context the
        /// card inherits wherever it is placed.
        /// </summary>
        private Control BuildEntryCard()
        {
            // Each resource is looked up once, while the card is built, and "as IBrush" leaves the
            // property null unless the key resolves to a brush. Later resource changes do not
            // restyle an existing card.
            var card = new Border
            {
                Background = this.FindResource("SolretecPanelBrush") as IBrush,
                BorderBrush = this.FindResource("SolretecBorderBrush") as IBrush,
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(8),
                Padding = new Thickness(16, 12, 16, 12),
                Margin = new Thickness(0, 0, 0, 10)
            };
            card.Bind(Visual.OpacityProperty, new Binding("EntryOpacity"));

            var layout = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto,Auto")
            };
            card.Child = layout;

            var icon = new Image
            {
                Width = 44,
                Height = 44,
                Stretch = Stretch.Uniform,
                Margin = new Thickness(0, 0, 12, 0),
                VerticalAlignment = VerticalAlignment.Center
            };
            Grid.SetColumn(icon, 0);
            icon.Bind(Image.SourceProperty, new Binding("Icon"));
            // Hiding the image when Icon is null keeps its 44-pixel width plus 12-pixel right
            // margin from leaving a 56-pixel gap before the text.
            icon.Bind(Visual.IsVisibleProperty, new Binding("Icon") { Converter = ObjectConverters.IsNotNull });
            // The source is scaled into a 44 by 44 box with Uniform stretch, so high-quality
            // interpolation smooths the resized bitmap.
            RenderOptions.SetBitmapInterpolationMode(icon, BitmapInterpolationMode.HighQuality);
            layout.Children.Add(icon);

            var info = new StackPanel
            {
                Spacing = 4,
                VerticalAlignment = VerticalAlignment.Center
            };
            Grid.SetColumn(info, 1);
            layout.Children.Add(info);

            var nameText = new TextBlock
            {
                FontSize = 15,
                FontWeight = FontWeight.SemiBold,
                Foreground = this.FindResource("SolretecTextBrush") as IBrush
            };
            nameText.Bind(TextBlock.TextProperty, new Binding("Name"));
            info.Children.Add(nameText);

            var skillText = new TextBlock
            {
                FontSize = 12,
                Foreground = this.FindResource("SolretecLabelBrush") as IBrush
            };
            // For example, a Skill of "Mining" displays as "Skill: Mining".
            skillText.Bind(TextBlock.TextProperty, new Binding("Skill") { StringFormat = "Skill: {0}" });
            info.Children.Add(skillText);

            var levelBadge = new Border
            {
                Background = this.FindResource("SolretecBorderBrush") as IBrush,
                CornerRadius = new CornerRadius(4),
                Padding = new Thickness(8, 2, 8, 2),
                Margin = new Thickness(0, 0, 8, 0),
                VerticalAlignment = VerticalAlignment.Center
            };
            Grid.SetColumn(levelBadge, 2);
            // The level badge and the rank badge are both shown only while IsFound is true.
            levelBadge.Bind(Visual.IsVisibleProperty, new Binding("IsFound"));
            layout.Children.Add(levelBadge);

            var levelText = new TextBlock
            {
                FontSize = 12,
                FontWeight = FontWeight.SemiBold,
                Foreground = this.FindResource("SolretecLabelBrush") as IBrush
            };
            // Separate Runs let Level and MaxLevel update independently. With Level 3 and MaxLevel
            // 10, the inlines below read "Lv  3 / 10": the "Lv " run plus the added " " gives two
            // spaces after "Lv".
            var currentLevel = new Run();
            currentLevel.Bind(Run.TextProperty, new Binding("Level"));
            var maxLevel = new Run();
            maxLevel.Bind(Run.TextProperty, new Binding("MaxLevel"));
            levelText.Inlines!.Add(new Run("Lv "));
            levelText.Inlines.Add(" ");
            levelText.Inlines.Add(currentLevel);
            levelText.Inlines.Add(" ");
            levelText.Inlines.Add(new Run("/"));
            levelText.Inlines.Add(" ");
            levelText.Inlines.Add(maxLevel);
            levelBadge.Child = levelText;

            var rankBadge = new Border
            {
                Background = this.FindResource("SolretecAccentBrush") as IBrush,
                CornerRadius = new CornerRadius(4),
                Padding = new Thickness(8, 2, 8, 2),
                VerticalAlignment = VerticalAlignment.Center
            };
            Grid.SetColumn(rankBadge, 3);
            rankBadge.Bind(Visual.IsVisibleProperty, new Binding("IsFound"));
            layout.Children.Add(rankBadge);

            var rankText = new TextBlock
            {
                FontSize = 12,
                FontWeight = FontWeight.SemiBold,
                Foreground = Brushes.White
            };
            rankText.Bind(TextBlock.TextProperty, new Binding("Rank"));
            rankBadge.Child = rankText;

            var notFoundText = new TextBlock
            {
                Text = "Not yet found",
                FontSize = 12,
                FontStyle = FontStyle.Italic,
                Foreground = this.FindResource("SolretecTextMutedBrush") as IBrush,
                VerticalAlignment = VerticalAlignment.Center
            };
            // The note spans columns 2 and 3, the same cells the two badges use. The negated
            // "!IsFound" binding makes it visible exactly when the badges are hidden, so the two
            // never overlap.
            Grid.SetColumn(notFoundText, 2);
            Grid.SetColumnSpan(notFoundText, 2);
            notFoundText.Bind(Visual.IsVisibleProperty, new Binding("!IsFound"));
            layout.Children.Add(notFoundText);

            return card;
        }
    }
}
