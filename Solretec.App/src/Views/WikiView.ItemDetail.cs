/*
 * Builds, in code, the detail page for one wiki entry as a vertical tree of Avalonia controls
 * whose content comes entirely from bindings. BuildItemDetailPage stacks a navigation row, a hero
 * block, quick-fact rows and a run of optional sections, using the small factory helpers below for
 * a shared look across rows, labels, headers, notes and lists. Plain paths resolve against
 * whatever DataContext the returned tree inherits, while the navigation bindings reach the view
 * model of the enclosing WikiView. Each optional part binds IsVisible to a Has… flag, so data an
 * entry lacks simply hides its block. Most colours come from named resources through BindResource,
 * and serviceProvider is only passed on to the link rows of the source and use lists.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Media.Immutable;
using Solretec.App.ViewModels;

namespace Solretec.App.Views;

public partial class WikiView : UserControl
{
    private partial class PageBuilders
    {
        // Detail page of a single wiki entry.
        public static object BuildItemDetailPage(IServiceProvider serviceProvider)
        {
            // Root spacing is zero because each child carries its own bottom margin; a StackPanel
            // gives no room to a child whose IsVisible is false, so a hidden section drops its
            // margin too and leaves no empty gap.
            var root = new StackPanel { Spacing = 0, Margin = new Thickness(40, 36, 40, 60) };

            // Navigation row: breadcrumb on the left, back button on the right.
            var navigation = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("*,Auto"),
                Margin = new Thickness(0, 0, 0, 20)
            };

            // CreateLinkButton strips background, border and padding, so only the TextBlock set as
            // Content shows, with a hand cursor.
            var breadcrumbButton = CreateLinkButton(HorizontalAlignment.Left);
            Grid.SetColumn(breadcrumbButton, 0);
            // The breadcrumb and back commands live on the view model of the enclosing WikiView,
            // not on the item, so these bindings climb to that view.
            breadcrumbButton.Bind(Button.CommandProperty, new Binding("DataContext.BreadcrumbCommand") { RelativeSource = new(RelativeSourceMode.FindAncestor) { AncestorType = typeof(WikiView) } });
            var breadcrumbText = new TextBlock { FontSize = 13 };
            // Until the page sits under a WikiView, these FindAncestor bindings find no source, so
            // the breadcrumb text stays empty and the buttons have no command.
            breadcrumbText.Bind(TextBlock.TextProperty, new Binding("DataContext.BreadcrumbText") { RelativeSource = new(RelativeSourceMode.FindAncestor) { AncestorType = typeof(WikiView) } });
            // The foreground follows the SolretecLabelBrush resource through BindResource instead
            // of being read once here.
            BindResource(breadcrumbText, TextBlock.ForegroundProperty, "SolretecLabelBrush");
            breadcrumbButton.Content = breadcrumbText;
            navigation.Children.Add(breadcrumbButton);

            var backButton = CreateLinkButton(HorizontalAlignment.Right);
            Grid.SetColumn(backButton, 1);
            // When CanGoBack is false the back button is hidden; its column is Auto, so it then
            // takes no width and the star column gives the breadcrumb the whole row.
            backButton.Bind(Visual.IsVisibleProperty, new Binding("DataContext.CanGoBack") { RelativeSource = new(RelativeSourceMode.FindAncestor) { AncestorType = typeof(WikiView) } });
            backButton.Bind(Button.CommandProperty, new Binding("DataContext.GoBackCommand") { RelativeSource = new(RelativeSourceMode.FindAncestor) { AncestorType = typeof(WikiView) } });
            var backText = new TextBlock { Text = "← Back", FontSize = 13 };
            BindResource(backText, TextBlock.ForegroundProperty, "SolretecLabelBrush");
            backButton.Content = backText;
            navigation.Children.Add(backButton);

            root.Children.Add(navigation);

            // Hero: icon, name, rarity badge and flavour text.
            var hero = new StackPanel
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                Spacing = 10,
                Margin = new Thickness(0, 0, 0, 28)
            };

            // The 200-unit frame with a 2-unit border leaves 196 inside; the 164-unit image is
            // centred in that, leaving 16 units on each side within the rounded corners.
            var iconFrame = new Border
            {
                Width = 200,
                Height = 200,
                BorderThickness = new Thickness(2),
                CornerRadius = new CornerRadius(20),
                HorizontalAlignment = HorizontalAlignment.Center
            };
            // Frame, name and badge all draw from the same RarityBrush and RarityBackgroundBrush,
            // so an entry's rarity colour is consistent across the hero.
            iconFrame.Bind(Border.BackgroundProperty, new Binding("RarityBackgroundBrush"));
            iconFrame.Bind(Border.BorderBrushProperty, new Binding("RarityBrush"));
            var icon = new Image
            {
                Width = 164,
                Height = 164,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Stretch = Stretch.Uniform
            };
            // Uniform stretch keeps the bitmap's aspect ratio while fitting it inside the 164 by
            // 164 box.
            icon.Bind(Image.SourceProperty, new Binding("Icon"));
            // High-quality interpolation is asked for because the bitmap is scaled to fit that box
            // rather than shown at its own size.
            RenderOptions.SetBitmapInterpolationMode(icon, BitmapInterpolationMode.HighQuality);
            iconFrame.Child = icon;
            hero.Children.Add(iconFrame);

            var name = new TextBlock
            {
                FontSize = 30,
                FontWeight = FontWeight.Bold,
                HorizontalAlignment = HorizontalAlignment.Center,
                TextAlignment = TextAlignment.Center
            };
            name.Bind(TextBlock.TextProperty, new Binding("Name"));
            name.Bind(TextBlock.ForegroundProperty, new Binding("RarityBrush"));
            hero.Children.Add(name);

            var rarityBadge = new Border
            {
                CornerRadius = new CornerRadius(4),
                Padding = new Thickness(10, 4, 10, 4),
                HorizontalAlignment = HorizontalAlignment.Center
            };
            rarityBadge.Bind(Border.BackgroundProperty, new Binding("RarityBackgroundBrush"));
            var rarityText = new TextBlock { FontSize = 11, FontWeight = FontWeight.SemiBold };
            rarityText.Bind(TextBlock.TextProperty, new Binding("RarityLabel"));
            rarityText.Bind(TextBlock.ForegroundProperty, new Binding("RarityBrush"));
            rarityBadge.Child = rarityText;
            hero.Children.Add(rarityBadge);

            // MaxWidth 500 with wrapping keeps long flavour text in a narrow centred column even
            // when the page is much wider.
            var flavorText = new TextBlock
            {
                FontStyle = FontStyle.Italic,
                FontSize = 14,
                TextWrapping = TextWrapping.Wrap,
                TextAlignment = TextAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
                MaxWidth = 500
            };
            flavorText.Bind(TextBlock.TextProperty, new Binding("FlavorText"));
            BindResource(flavorText, TextBlock.ForegroundProperty, "SolretecTextMutedBrush");
            hero.Children.Add(flavorText);

            root.Children.Add(hero);

            // A 1-unit-high Border with a background acts as a horizontal rule; it stretches to
            // the root's width because no width is set.
            var separator = new Border { Height = 1, Margin = new Thickness(0, 0, 0, 20) };
            BindResource(separator, Border.BackgroundProperty, "SolretecBorderBrush");
            root.Children.Add(separator);

            var description = new TextBlock
            {
                FontSize = 14,
                TextWrapping = TextWrapping.Wrap,
                LineHeight = 22,
                Margin = new Thickness(0, 0, 0, 20)
            };
            description.Bind(TextBlock.TextProperty, new Binding("Description"));
            BindResource(description, TextBlock.ForegroundProperty, "SolretecTextBrush");
            // When HasDescription is false the block and its 20-unit bottom margin vanish
            // together.
            description.Bind(Visual.IsVisibleProperty, new Binding("HasDescription"));
            root.Children.Add(description);

            // Requirements and quick facts.
            var farmingRow = CreateInfoRow("HasFarmingLevel");
            // CreateInfoRow bound the row's visibility to HasFarmingLevel; the label text is fixed
            // and only the value is bound.
            farmingRow.Children.Add(CreateRowLabel("Farming Level Required:"));
            farmingRow.Children.Add(CreateAccentValue("FarmingLevel"));
            root.Children.Add(farmingRow);

            var skillRow = CreateInfoRow("HasSkillRequirement");
            var skillLabel = new TextBlock { FontSize = 13, VerticalAlignment = VerticalAlignment.Center };
            // The skill label is built inline because CreateRowLabel only takes fixed text;
            // StringFormat puts the name first, so RequiredSkillName "Mining" reads "Mining Level
            // Required:".
            skillLabel.Bind(TextBlock.TextProperty, new Binding("RequiredSkillName") { StringFormat = "{0} Level Required:" });
            BindResource(skillLabel, TextBlock.ForegroundProperty, "SolretecLabelBrush");
            skillRow.Children.Add(skillLabel);
            skillRow.Children.Add(CreateAccentValue("RequiredSkillLevel"));
            root.Children.Add(skillRow);

            var healRow = CreateInfoRow("HasHealAmount");
            healRow.Children.Add(CreateRowLabel("Restores Health:"));
            // With the format "+{0} HP", a HealAmount of 25 is shown as "+25 HP".
            healRow.Children.Add(CreateAccentValue("HealAmount", "+{0} HP"));
            root.Children.Add(healRow);

            var priceRow = CreateInfoRow("HasShopPrice");
            priceRow.Children.Add(CreateRowLabel("Shop Price:"));
            // The coin glyph is its own TextBlock so it keeps the default foreground while the
            // price beside it is coloured.
            priceRow.Children.Add(new TextBlock { Text = "🪙", FontSize = 13, VerticalAlignment = VerticalAlignment.Center });
            // This foreground is a fixed brush made here, not a resource looked up by key, so it
            // does not change with the Solretec resources; ShopPrice is shown without a format.
            var price = new TextBlock
            {
                FontSize = 13,
                FontWeight = FontWeight.SemiBold,
                Foreground = new ImmutableSolidColorBrush(0xFFFFD700),
                VerticalAlignment = VerticalAlignment.Center
            };
            price.Bind(TextBlock.TextProperty, new Binding("ShopPrice"));
            priceRow.Children.Add(price);
            root.Children.Add(priceRow);

            // Stat bonuses.
            var statSection = CreateSection("HasStatBonuses", 20);
            // The header and list show only while HasStatBonuses is true, whatever the StatBonuses
            // collection holds.
            statSection.Children.Add(CreateSectionHeader("STAT BONUSES"));
            // The template ignores its arguments and builds a fresh row per item; inside that row,
            // bindings resolve against the item, which becomes the row's DataContext.
            statSection.Children.Add(CreateList("StatBonuses",
                new FuncDataTemplate<WikiStatBonusViewModel>((_, _) => BuildStatBonusRow())));
            root.Children.Add(statSection);

            // Potion effect.
            var potionSection = CreateSection("HasPotionEffect", 20);
            potionSection.Children.Add(CreateSectionHeader("POTION EFFECT"));
            // All five bonus-style lists (stats, potion, pouch, coating, unique catch) reuse
            // BuildStatBonusRow with WikiStatBonusViewModel items, so a change to that row shows
            // in every one of them.
            potionSection.Children.Add(CreateList("PotionEffects",
                new FuncDataTemplate<WikiStatBonusViewModel>((_, _) => BuildStatBonusRow())));
            // The duration line sits inside the potion section, so it appears whenever
            // HasPotionEffect is true; PotionDuration is shown as is, with no format.
            var durationRow = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
            var durationLabel = new TextBlock { Text = "Duration", FontSize = 13 };
            BindResource(durationLabel, TextBlock.ForegroundProperty, "SolretecLabelBrush");
            durationRow.Children.Add(durationLabel);
            var durationValue = new TextBlock { FontSize = 13, FontWeight = FontWeight.SemiBold };
            durationValue.Bind(TextBlock.TextProperty, new Binding("PotionDuration"));
            BindResource(durationValue, TextBlock.ForegroundProperty, "SolretecAccentBrush");
            durationRow.Children.Add(durationValue);
            potionSection.Children.Add(durationRow);
            root.Children.Add(potionSection);

            // Pouch effect.
            var pouchSection = CreateSection("HasPouchEffect", 20);
            pouchSection.Children.Add(CreateSectionHeader("POUCH EFFECT"));
            pouchSection.Children.Add(CreateList("PouchEffects",
                new FuncDataTemplate<WikiStatBonusViewModel>((_, _) => BuildStatBonusRow())));
            // Notes are fixed italic text in the muted brush and wrap to the page width.
            pouchSection.Children.Add(CreateNote("Consumed on equip — destroyed once its charges run out."));
            root.Children.Add(pouchSection);

            // Weapon coating effect.
            var coatingSection = CreateSection("HasCoatingEffect", 20);
            coatingSection.Children.Add(CreateSectionHeader("WEAPON COATING EFFECT"));
            coatingSection.Children.Add(CreateList("CoatingEffects",
                new FuncDataTemplate<WikiStatBonusViewModel>((_, _) => BuildStatBonusRow())));
            coatingSection.Children.Add(CreateNote("Applied to your weapon — spends one charge per landed hit that (re)applies the effect on the enemy."));
            root.Children.Add(coatingSection);

            // Proficiency blocks.
            var proficiencyList = CreateList("ProficiencyBlocks",
                new FuncDataTemplate<WikiProficiencyBlockViewModel>((_, _) => BuildProficiencyPanel()));
            // The proficiency list is not wrapped in a section, so it gets no header or bottom
            // margin here and its visibility is bound on the ItemsControl itself.
            proficiencyList.Bind(Visual.IsVisibleProperty, new Binding("HasProficiencyBlocks"));
            root.Children.Add(proficiencyList);

            // Fishing area and tide cycle.
            var fishingSection = CreateSection("HasFishingArea", 20);
            fishingSection.Children.Add(CreateSectionHeader("FISHING AREA"));
            var fishingRow = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
            var areaName = new TextBlock { FontSize = 13 };
            areaName.Bind(TextBlock.TextProperty, new Binding("FishingAreaName"));
            BindResource(areaName, TextBlock.ForegroundProperty, "SolretecLabelBrush");
            fishingRow.Children.Add(areaName);
            var areaBonus = new TextBlock
            {
                FontSize = 13,
                FontWeight = FontWeight.SemiBold,
                Foreground = BonusValueBrush
            };
            // The bonus colour is assigned directly from BonusValueBrush rather than through a
            // resource lookup.
            areaBonus.Bind(TextBlock.TextProperty, new Binding("FishingAreaBonus"));
            fishingRow.Children.Add(areaBonus);
            fishingSection.Children.Add(fishingRow);
            var tideNote = CreateNote("Every Fishing area cycles through a shared 60-minute tide: Low Tide (neutral, 20 min), High Tide (the area's own bonus above ×1.5, 20 min), then Slack Water (+3% Unique Catch Chance everywhere, 20 min) — shown live on the Fishing page.");
            // CreateNote sets no margin, so this adds a 2-unit top gap after it is built, matching
            // the unique catch note below.
            tideNote.Margin = new Thickness(0, 2, 0, 0);
            fishingSection.Children.Add(tideNote);
            root.Children.Add(fishingSection);

            // Unique catch.
            var uniqueCatchSection = CreateSection("HasUniqueCatch", 20);
            uniqueCatchSection.Children.Add(CreateSectionHeader("UNIQUE CATCH (unlocked at Lv 25)"));
            uniqueCatchSection.Children.Add(CreateList("UniqueCatchBonuses",
                new FuncDataTemplate<WikiStatBonusViewModel>((_, _) => BuildStatBonusRow())));
            // Built inline instead of with CreateNote because its text comes from the
            // UniqueCatchNote binding; the style is otherwise the same.
            var uniqueCatchNote = new TextBlock
            {
                FontSize = 11,
                FontStyle = FontStyle.Italic,
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 2, 0, 0)
            };
            uniqueCatchNote.Bind(TextBlock.TextProperty, new Binding("UniqueCatchNote"));
            BindResource(uniqueCatchNote, TextBlock.ForegroundProperty, "SolretecTextMutedBrush");
            uniqueCatchSection.Children.Add(uniqueCatchNote);
            root.Children.Add(uniqueCatchSection);

            // Location.
            var locationSection = CreateSection("HasLocation", 20);
            locationSection.Children.Add(CreateSectionHeader("LOCATION"));
            var location = new TextBlock { FontSize = 14, TextWrapping = TextWrapping.Wrap };
            location.Bind(TextBlock.TextProperty, new Binding("Location"));
            BindResource(location, TextBlock.ForegroundProperty, "SolretecTextBrush");
            locationSection.Children.Add(location);
            root.Children.Add(locationSection);

            // Recipe ingredients.
            var craftedSection = CreateSection("HasIngredients", 20);
            craftedSection.Children.Add(CreateSectionHeader("CRAFTED FROM"));
            // Each ingredient item gets a control from BuildEntryLinkTemplate, matched to
            // IngredientViewModel items.
            var ingredients = CreateList("Ingredients",
                new FuncDataTemplate<IngredientViewModel>((_, _) => BuildEntryLinkTemplate()));
            // Ingredients replace the default vertical items panel with the one from BuildItemsPanel, set
            // after the list is made and before it is added to the page.
            ingredients.ItemsPanel = new FuncTemplate<Panel>(() => BuildItemsPanel());
            craftedSection.Children.Add(ingredients);
            root.Children.Add(craftedSection);

            // Sources.
            var obtainedSection = CreateSection("HasObtainedFrom", 20);
            obtainedSection.Children.Add(CreateSectionHeader("OBTAINED FROM"));
            // The lambda captures serviceProvider, so every source row is built with it; the
            // result is cast to Control because that is what the template must return.
            obtainedSection.Children.Add(CreateList("ObtainedFrom",
                new FuncDataTemplate<WikiLinkViewModel>((_, _) => (Control)BuildPageLink(serviceProvider))));
            root.Children.Add(obtainedSection);

            // Uses.
            var usedInSection = CreateSection("HasUsedIn", 0);
            // This last section uses a bottom margin of 0; the space below the page comes from the
            // root's 60-unit bottom margin.
            usedInSection.Children.Add(CreateSectionHeader("USED IN"));
            usedInSection.Children.Add(CreateList("UsedIn",
                new FuncDataTemplate<WikiLinkViewModel>((_, _) => (Control)BuildPageLink(serviceProvider))));
            root.Children.Add(usedInSection);

            // No DataContext is set here, so none of the plain bindings resolve until the caller
            // places the tree where it inherits one.
            return root;
        }

        /// <summary>
        /// GetResourceObservable looks the key up through the control's resource scope and pushes a
        /// new value when the resource changes, so the bound property keeps following the resource
        /// instead of holding one snapshot.
        /// </summary>
        private static void BindResource(Control control, AvaloniaProperty property, string key)
        {
            control.Bind(property, control.GetResourceObservable(key));
        }

        /// <summary>
        /// Transparent background, no border and no padding make the button look like plain text;
        /// the caller supplies the content and command.
        /// </summary>
        private static Button CreateLinkButton(HorizontalAlignment alignment)
        {
            return new Button
            {
                Background = Brushes.Transparent,
                BorderThickness = new Thickness(0),
                Padding = new Thickness(0),
                HorizontalAlignment = alignment,
                Cursor = new Cursor(StandardCursorType.Hand)
            };
        }

        /// <summary>
        /// Rows are horizontal with 8-unit spacing and a 16-unit bottom margin; visibility comes
        /// from the given boolean path and the caller adds the children.
        /// </summary>
        private static StackPanel CreateInfoRow(string visibilityPath)
        {
            var row = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 8,
                Margin = new Thickness(0, 0, 0, 16)
            };
            row.Bind(Visual.IsVisibleProperty, new Binding(visibilityPath));
            return row;
        }

        /// <summary>
        /// Vertical centring lines the label up with the semibold value added after it in the same
        /// row.
        /// </summary>
        private static TextBlock CreateRowLabel(string text)
        {
            var label = new TextBlock { Text = text, FontSize = 13, VerticalAlignment = VerticalAlignment.Center };
            BindResource(label, TextBlock.ForegroundProperty, "SolretecLabelBrush");
            return label;
        }

        /// <summary>
        /// The format is applied only when one is given; with null the value is shown in its
        /// default text form, so FarmingLevel 10 reads "10".
        /// </summary>
        private static TextBlock CreateAccentValue(string path, string? format = null)
        {
            var value = new TextBlock
            {
                FontSize = 13,
                FontWeight = FontWeight.SemiBold,
                VerticalAlignment = VerticalAlignment.Center
            };
            var binding = new Binding(path);
            if (format != null)
            {
                binding.StringFormat = format;
            }
            value.Bind(TextBlock.TextProperty, binding);
            BindResource(value, TextBlock.ForegroundProperty, "SolretecAccentBrush");
            return value;
        }

        /// <summary>
        /// Every section is a 4-unit-spaced vertical stack whose visibility follows the given flag;
        /// the caller chooses the bottom gap, 20 for all but the last.
        /// </summary>
        private static StackPanel CreateSection(string visibilityPath, double bottomMargin)
        {
            var section = new StackPanel { Spacing = 4, Margin = new Thickness(0, 0, 0, bottomMargin) };
            section.Bind(Visual.IsVisibleProperty, new Binding(visibilityPath));
            return section;
        }

        /// <summary>
        /// The header keeps the text exactly as passed, so the upper-case headings come from the
        /// callers.
        /// </summary>
        private static TextBlock CreateSectionHeader(string text)
        {
            var header = new TextBlock { Text = text, FontSize = 10, FontWeight = FontWeight.SemiBold };
            BindResource(header, TextBlock.ForegroundProperty, "SolretecLabelBrush");
            return header;
        }

        private static TextBlock CreateNote(string text)
        {
            var note = new TextBlock
            {
                Text = text,
                FontSize = 11,
                FontStyle = FontStyle.Italic,
                TextWrapping = TextWrapping.Wrap
            };
            BindResource(note, TextBlock.ForegroundProperty, "SolretecTextMutedBrush");
            return note;
        }

        /// <summary>
        /// The list only binds ItemsSource and sets the template; it has no visibility binding of
        /// its own, so the enclosing section or the caller decides when it shows.
        /// </summary>
        private static ItemsControl CreateList(string itemsPath, IDataTemplate itemTemplate)
        {
            var list = new ItemsControl { ItemTemplate = itemTemplate };
            list.Bind(ItemsControl.ItemsSourceProperty, new Binding(itemsPath));
            return list;
        }
    }
}
