#pragma warning disable 1591

using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Data.Core;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using Solretec.App.ViewModels;
using Helpers = CompiledAvaloniaXaml.XamlIlHelpers;
using XamlContext = CompiledAvaloniaXaml.XamlIlContext.Context<Solretec.App.Views.CombatView>;

namespace Solretec.App.Views
{
    /// <summary>
    /// CombatView
    /// </summary>
    public partial class CombatView : UserControl
    {
        private static unsafe void dc(IServiceProvider serviceProvider, CombatView view)
        {
            var context = new XamlContext(serviceProvider, new object[] { CompiledAvaloniaXaml.n.u.Singleton }, "avares://Solretec.App/Views/CombatView.axaml");
            context.RootObject = view;
            context.IntermediateRoot = view;
            ((System.ComponentModel.ISupportInitialize)view).BeginInit();
            context.PushParent(view);

            object? Resource(string key, object? targetProperty)
            {
                context.ProvideTargetProperty = targetProperty;
                var value = new StaticResourceExtension(key).ProvideValue(context);
                context.ProvideTargetProperty = null;
                return value;
            }

            object? SetterResource(string key) => Resource(key, Helpers.bgq());

            TextBlock Caption(string text, double fontSize, string brushKey) => new TextBlock
            {
                Text = text,
                FontSize = fontSize,
                [TextBlock.ForegroundProperty] = Resource(brushKey, TextBlock.ForegroundProperty),
            };

            TextBlock SectionHeading(string text)
            {
                var heading = Caption(text, 10, "SolretecLabelBrush");
                heading.FontWeight = FontWeight.SemiBold;
                return heading;
            }

            TextBlock Hint(string text)
            {
                var hint = Caption(text, 9.5, "SolretecTextMutedBrush");
                hint.TextWrapping = TextWrapping.Wrap;
                return hint;
            }

            TextBlock HelpParagraph(string text) => new TextBlock
            {
                TextWrapping = TextWrapping.Wrap,
                FontSize = 12.5,
                [TextBlock.ForegroundProperty] = Resource("SolretecTextBrush", TextBlock.ForegroundProperty),
                Inlines = { text },
            };

            TextBlock Chevron(string glyph, IPropertyInfo isOpen, bool whenClosed) =>
                WithBinding(Caption(glyph, 11, "SolretecLabelBrush"), Visual.IsVisibleProperty, PathTo(isOpen, whenClosed));

            Button PanelToggleButton(string name, IPropertyInfo command, params Control[] content)
            {
                var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4 };
                row.Children.AddRange(content);
                var button = new Button
                {
                    Name = name,
                    Background = new ImmutableSolidColorBrush(0x00FFFFFFu),
                    BorderThickness = new Thickness(0),
                    Padding = new Thickness(2, 4, 2, 4),
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Cursor = new Cursor(StandardCursorType.Hand),
                    Content = row,
                };
                context.AvaloniaNameScope.Register(name, button);
                return WithBinding(button, Button.CommandProperty, PathTo(command));
            }

            Border CollapsiblePanel(string name, IPropertyInfo isOpen, params Control[] sections)
            {
                var body = new StackPanel { Spacing = 10, Margin = new Thickness(12) };
                body.Children.AddRange(sections);
                var panel = new Border
                {
                    Name = name,
                    [Border.BackgroundProperty] = Resource("SolretecCardBrush", Border.BackgroundProperty),
                    [Border.BorderBrushProperty] = Resource("SolretecBorderBrush", Border.BorderBrushProperty),
                    BorderThickness = new Thickness(1),
                    CornerRadius = new CornerRadius(6),
                    MaxHeight = 420,
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    Child = new ScrollViewer
                    {
                        Classes = { "ThinScrollbar" },
                        HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                        VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                        Content = body,
                    },
                };
                context.AvaloniaNameScope.Register(name, panel);
                return WithBinding(panel, Visual.IsVisibleProperty, PathTo(isOpen));
            }

            Button ChipToggle(IPropertyInfo isActive, IPropertyInfo command, IPropertyInfo label)
            {
                var chip = new Button
                {
                    [StyledElement.ThemeProperty] = Resource("StyleChipButtonTheme", StyledElement.ThemeProperty),
                    Margin = new Thickness(0),
                };
                StyledElementExtensions.BindClass(chip, "active", PathTo(isActive), null);
                chip.Bind(Button.CommandProperty, PathTo(command));
                chip.Bind(ContentControl.ContentProperty, PathTo(label));
                return chip;
            }

            var resources = (ResourceDictionary)view.Resources;
            resources.EnsureCapacity(resources.Count + 4);
            view[TemplatedControl.BackgroundProperty] = Resource("SolretecBgBrush", TemplatedControl.BackgroundProperty);
            resources.AddDeferred("StyleChipButtonTheme", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>(Address(&XamlClosure_6.Build_1), context));
            resources.AddDeferred("LoadoutAutoEatStarButtonTheme", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>(Address(&XamlClosure_6.Build_3), context));
            resources.AddDeferred("LoadoutAutoPotionStarButtonTheme", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>(Address(&XamlClosure_6.Build_5), context));
            resources.AddDeferred("IconGlyphButtonTheme", XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<object>(Address(&XamlClosure_6.Build_7), context));

            view.Styles.Add(CreateStyle(ButtonWithClasses("loadout-prayerrow"),
                new Setter(TemplatedControl.FontSizeProperty, 10.5),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(6, 4, 6, 4)),
                new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(0x00FFFFFFu)),
                new Setter(TemplatedControl.BorderBrushProperty, SetterResource("SolretecBorderBrush")),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(4)),
                new Setter(TemplatedControl.ForegroundProperty, SetterResource("SolretecTextBrush")),
                new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch),
                new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch),
                new Setter(InputElement.CursorProperty, new Cursor(StandardCursorType.Hand))));
            view.Styles.Add(CreateStyle(ButtonWithClasses("loadout-prayerrow", "active"),
                new Setter(TemplatedControl.BorderBrushProperty, SetterResource("SolretecAccentBrush")),
                new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(0x4DED93B1u))));
            view.Styles.Add(CreateStyle(ButtonWithClasses("loadout-prayerrow", "desired"),
                new Setter(TemplatedControl.BorderBrushProperty, SetterResource("SolretecAccentBrush")),
                new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(0x1AED93B1u))));
            view.Styles.Add(CreateStyle(ButtonWithClasses("loadout-prayerrow", ":disabled"),
                new Setter(Visual.OpacityProperty, 0.4)));
            view.Styles.Add(CreateStyle(ButtonWithClasses("loadout-spellrow"),
                new Setter(TemplatedControl.FontSizeProperty, 11d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(6, 5, 6, 5)),
                new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(0x00FFFFFFu)),
                new Setter(TemplatedControl.BorderBrushProperty, SetterResource("SolretecBorderBrush")),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(4)),
                new Setter(TemplatedControl.ForegroundProperty, SetterResource("SolretecTextMutedBrush")),
                new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch),
                new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch),
                new Setter(InputElement.CursorProperty, new Cursor(StandardCursorType.Hand))));
            view.Styles.Add(CreateStyle(ButtonWithClasses("loadout-spellrow", "active"),
                new Setter(TemplatedControl.BorderBrushProperty, new ImmutableSolidColorBrush(0xFF8B63B8u)),
                new Setter(TemplatedControl.ForegroundProperty, SetterResource("SolretecTextBrush"))));
            view.Styles.Add(CreateStyle(Selectors.Or(new[] { ButtonWithClasses("loadout-spellrow", "locked"), ButtonWithClasses("loadout-spellrow", "unaffordable") }),
                new Setter(Visual.OpacityProperty, 0.45)));
            view.Styles.Add(CreateStyle(ButtonWithClasses("loadout-spellrow", ":disabled"),
                new Setter(Visual.OpacityProperty, 0.35)));
            view.Styles.Add(CreateStyle(Selectors.Class(Selectors.OfType(null, typeof(Border)), "tierbadge"),
                new Setter(Border.BackgroundProperty, new ImmutableSolidColorBrush(0x26E8B44Au)),
                new Setter(Border.CornerRadiusProperty, new CornerRadius(3)),
                new Setter(Decorator.PaddingProperty, new Thickness(6, 2, 6, 2))));

            var title = Caption("Combat", 22, "SolretecTextBrush");
            title.FontWeight = FontWeight.SemiBold;

            var helpButton = new Button
            {
                [Grid.ColumnProperty] = 1,
                Content = "?",
                Classes = { "helpicon" },
                VerticalAlignment = VerticalAlignment.Top,
                Flyout = new Flyout
                {
                    Placement = PlacementMode.BottomEdgeAlignedRight,
                    Content = new Border
                    {
                        Classes = { "helppopover" },
                        Child = new StackPanel
                        {
                            Spacing = 14,
                            Children =
                            {
                                HelpParagraph("Combat runs on two independent attack timers — yours and the enemy's — each ticking on its own interval. Whenever your timer comes due you roll to hit; if it lands, damage is dealt and split into style-skill XP and Hitpoints XP. The enemy's timer works the same way against you, with its own numbers. The two timers don't interact — you can land several hits before the enemy gets one in, or the reverse, purely based on whoever's interval is shorter."),
                                new StackPanel
                                {
                                    Spacing = 6,
                                    Children =
                                    {
                                        new TextBlock { Text = "COMBAT STYLES", Classes = { "helpheading" } },
                                        HelpParagraph("Your five Combat Styles split into two separate roles: which skill decides whether a hit lands (accuracy), and which skill decides how hard it hits (max hit) — plus, separately, which skill actually receives the XP."),
                                        HelpParagraph("For all three melee styles, accuracy always rolls off your Attack level and max hit always rolls off your Strength level, no matter which one is selected — Offensive, Strength, and Defensive stance all land hits equally often and hit equally hard. What differs is only the XP: Offensive trains Attack, Strength Stance trains Strength, Defensive Stance trains Defence. Pick whichever skill you want to level — accuracy and damage don't change either way."),
                                        HelpParagraph("Ranged and Magic don't split this way: a single skill (Ranged or Magic respectively) drives both accuracy and max hit for its own style."),
                                    },
                                },
                            },
                        },
                    },
                },
            };

            var titleRow = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("*,Auto"),
                Children =
                {
                    new StackPanel
                    {
                        [Grid.ColumnProperty] = 0,
                        Spacing = 2,
                        Children =
                        {
                            title,
                            Caption("Choose your opponent", 12.5, "SolretecTextMutedBrush"),
                        },
                    },
                    helpButton,
                },
            };

            var skillBars = BoundItems(Helpers.cjh(),
                PanelTemplate(&XamlClosure_6.Build_9, context),
                ItemTemplate(typeof(CombatSkillBarViewModel), &XamlClosure_6.Build_10, context));
            skillBars.HorizontalAlignment = HorizontalAlignment.Center;

            var styleCaption = Caption("Combat style", 11, "SolretecTextMutedBrush");
            styleCaption.HorizontalAlignment = HorizontalAlignment.Center;
            var styleOptions = BoundItems(Helpers.cjj(),
                PanelTemplate(&XamlClosure_6.Build_11, context),
                ItemTemplate(typeof(CombatStyleOptionViewModel), &XamlClosure_6.Build_12, context));
            styleOptions.HorizontalAlignment = HorizontalAlignment.Center;

            var styleSection = new StackPanel
            {
                Spacing = 6,
                HorizontalAlignment = HorizontalAlignment.Center,
                Children = { styleCaption, styleOptions },
            };

            var configureLabelBinding = PathTo(Helpers.cjo());
            configureLabelBinding.StringFormat = "Configure {0}";
            var configureLabel = WithBinding(new TextBlock
            {
                FontSize = 11,
                FontWeight = FontWeight.SemiBold,
                [TextBlock.ForegroundProperty] = Resource("SolretecLabelBrush", TextBlock.ForegroundProperty),
            }, TextBlock.TextProperty, configureLabelBinding);

            var prayerSection = new StackPanel
            {
                Spacing = 4,
                Children =
                {
                    SectionHeading("PRAYERS"),
                    BoundItems(Helpers.cjt(),
                        PanelTemplate(&XamlClosure_6.Build_13, context),
                        ItemTemplate(typeof(PrayerToggleCardViewModel), &XamlClosure_6.Build_14, context)),
                },
            };

            var spellSection = new StackPanel
            {
                Name = "LoadoutSpellSection",
                Spacing = 4,
                Children =
                {
                    SectionHeading("SPELL"),
                    BoundItems(Helpers.cko(),
                        PanelTemplate(&XamlClosure_6.Build_15, context),
                        ItemTemplate(typeof(SpellOptionViewModel), &XamlClosure_6.Build_16, context)),
                },
            };
            context.AvaloniaNameScope.Register("LoadoutSpellSection", spellSection);
            spellSection.Bind(Visual.IsVisibleProperty, PathTo(Helpers.ckm()));

            var autoEatHeading = SectionHeading("AUTO-EAT");
            autoEatHeading[Grid.ColumnProperty] = 0;
            autoEatHeading.VerticalAlignment = VerticalAlignment.Center;

            var autoEatTierBadge = WithBinding(new Border
            {
                [Grid.ColumnProperty] = 1,
                Classes = { "tierbadge" },
                Margin = new Thickness(6, 0, 0, 0),
                VerticalAlignment = VerticalAlignment.Center,
                [ToolTip.TipProperty] = "Auto-Eat tier — buy higher tiers in the Shop's Upgrades tab",
                Child = WithBinding(new TextBlock
                {
                    FontSize = 10,
                    FontWeight = FontWeight.SemiBold,
                    Foreground = new ImmutableSolidColorBrush(0xFFE8B44Au),
                }, TextBlock.TextProperty, PathTo(Helpers.cks())),
            }, Visual.IsVisibleProperty, PathTo(Helpers.ckq(), negate: true));

            var autoEatToggle = WithBinding(new Border
            {
                [Grid.ColumnProperty] = 3,
                Background = new ImmutableSolidColorBrush(0x00FFFFFFu),
                HorizontalAlignment = HorizontalAlignment.Right,
                [ToolTip.TipProperty] = "Star a food or heal-potion item below to pick what it eats",
                Child = ChipToggle(Helpers.ckv(), Helpers.ckx(), Helpers.ckz()),
            }, Visual.IsVisibleProperty, PathTo(Helpers.ckq(), negate: true));

            var autoEatLocked = Caption("Not unlocked yet — buy Auto-Eat in the Shop's Upgrades tab.", 10.5, "SolretecTextMutedBrush");
            autoEatLocked.TextWrapping = TextWrapping.Wrap;
            autoEatLocked.Bind(Visual.IsVisibleProperty, PathTo(Helpers.ckq()));

            var eatBelowCaption = Caption("Eat below", 10.5, "SolretecTextMutedBrush");
            eatBelowCaption.VerticalAlignment = VerticalAlignment.Center;

            var thresholdBinding = PathTo(Helpers.cle());
            thresholdBinding.Mode = BindingMode.TwoWay;
            var thresholdSlider = WithBinding(new Slider
            {
                Width = 120,
                Minimum = 5,
                Maximum = 95,
                TickFrequency = 5,
                IsSnapToTickEnabled = true,
            }, RangeBase.ValueProperty, thresholdBinding);

            var thresholdValue = WithBinding(new TextBlock
            {
                FontSize = 10.5,
                FontWeight = FontWeight.Bold,
                [TextBlock.ForegroundProperty] = Resource("SolretecAccentBrush", TextBlock.ForegroundProperty),
                VerticalAlignment = VerticalAlignment.Center,
                Width = 30,
            }, TextBlock.TextProperty, PathTo(Helpers.clg()));

            var autoEatThreshold = WithBinding(new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 6,
                Children = { eatBelowCaption, thresholdSlider, thresholdValue },
            }, Visual.IsVisibleProperty, PathTo(Helpers.clb()));

            var autoEatFoods = BoundItems(Helpers.clk(),
                PanelTemplate(&XamlClosure_6.Build_17, context),
                ItemTemplate(typeof(CombatFoodItemViewModel), &XamlClosure_6.Build_18, context));
            autoEatFoods.Bind(Visual.IsVisibleProperty, PathTo(Helpers.cln()));

            var autoEatFoodPicker = WithBinding(new StackPanel
            {
                Spacing = 6,
                Children =
                {
                    Hint("Tap the ★ on a food or heal-potion item below to pick what Auto-Eat uses."),
                    autoEatFoods,
                },
            }, Visual.IsVisibleProperty, PathTo(Helpers.cli()));

            var autoEatPresetPicker = WithBinding(new StackPanel
            {
                Spacing = 6,
                Children =
                {
                    Caption("Uses preset:", 9.5, "SolretecTextMutedBrush"),
                    BoundItems(Helpers.clr(),
                        PanelTemplate(&XamlClosure_6.Build_19, context),
                        ItemTemplate(typeof(AutoEatPresetOptionViewModel), &XamlClosure_6.Build_20, context)),
                },
            }, Visual.IsVisibleProperty, PathTo(Helpers.clp()));

            var autoEatSection = new StackPanel
            {
                Spacing = 6,
                Children =
                {
                    new Grid
                    {
                        ColumnDefinitions = new ColumnDefinitions("Auto,Auto,*,Auto"),
                        Children = { autoEatHeading, autoEatTierBadge, autoEatToggle },
                    },
                    autoEatLocked,
                    autoEatThreshold,
                    autoEatFoodPicker,
                    autoEatPresetPicker,
                },
            };

            var autoPotionHeading = SectionHeading("AUTO-POTION");
            autoPotionHeading[Grid.ColumnProperty] = 0;
            autoPotionHeading.VerticalAlignment = VerticalAlignment.Center;

            var autoPotionToggle = new Border
            {
                [Grid.ColumnProperty] = 1,
                Background = new ImmutableSolidColorBrush(0x00FFFFFFu),
                HorizontalAlignment = HorizontalAlignment.Right,
                [ToolTip.TipProperty] = "Star one or more potions below to pick what it re-drinks",
                Child = ChipToggle(Helpers.clu(), Helpers.clw(), Helpers.cly()),
            };

            var autoPotionPotions = BoundItems(Helpers.cmc(),
                PanelTemplate(&XamlClosure_6.Build_21, context),
                ItemTemplate(typeof(CombatPotionItemViewModel), &XamlClosure_6.Build_22, context));
            autoPotionPotions.Bind(Visual.IsVisibleProperty, PathTo(Helpers.cmf()));

            var autoPotionPicker = WithBinding(new StackPanel
            {
                Spacing = 6,
                Children =
                {
                    Hint("Tap the ⬥ on a potion below to have Auto-Potion keep it topped up — pick as many as you like."),
                    autoPotionPotions,
                },
            }, Visual.IsVisibleProperty, PathTo(Helpers.cma()));

            var autoPotionPresetNote = WithBinding(
                Hint("Which potions get maintained is set by the active preset — see 'Uses preset' above."),
                Visual.IsVisibleProperty, PathTo(Helpers.cma(), negate: true));

            var autoPotionSection = new StackPanel
            {
                Spacing = 6,
                Children =
                {
                    new Grid
                    {
                        ColumnDefinitions = new ColumnDefinitions("*,Auto"),
                        Children = { autoPotionHeading, autoPotionToggle },
                    },
                    autoPotionPicker,
                    autoPotionPresetNote,
                },
            };

            var loadoutArea = new StackPanel
            {
                Spacing = 6,
                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(0, 10, 0, 0),
                Width = 420,
                Children =
                {
                    PanelToggleButton("ToggleLoadoutPanelButton", Helpers.cjl(),
                        configureLabel,
                        Chevron("▾", Helpers.cjr(), whenClosed: false),
                        Chevron("▸", Helpers.cjr(), whenClosed: true)),
                    CollapsiblePanel("LoadoutPanelBorder", Helpers.cjr(),
                        prayerSection,
                        spellSection,
                        autoEatSection,
                        autoPotionSection),
                },
            };

            var presetsLabel = Caption("Auto-Eat presets", 11, "SolretecLabelBrush");
            presetsLabel.FontWeight = FontWeight.SemiBold;

            var addPresetButton = WithBinding(new Button
            {
                Content = "+ Add Preset",
                [StyledElement.ThemeProperty] = Resource("StyleChipButtonTheme", StyledElement.ThemeProperty),
            }, Button.CommandProperty, PathTo(Helpers.cmq()));

            var presetsSection = new StackPanel
            {
                Spacing = 4,
                Children =
                {
                    SectionHeading("PRESETS"),
                    BoundItems(Helpers.clr(),
                        PanelTemplate(&XamlClosure_6.Build_23, context),
                        ItemTemplate(typeof(AutoEatPresetOptionViewModel), &XamlClosure_6.Build_24, context)),
                    WithBinding(new StackPanel
                    {
                        Orientation = Orientation.Horizontal,
                        Spacing = 6,
                        Children = { addPresetButton },
                    }, Visual.IsVisibleProperty, PathTo(Helpers.cmo())),
                    Caption("Rename or remove the active preset:", 9.5, "SolretecTextMutedBrush"),
                    BoundItems(Helpers.clr(),
                        null,
                        ItemTemplate(typeof(AutoEatPresetOptionViewModel), &XamlClosure_6.Build_25, context)),
                },
            };

            var presetItemsSection = new StackPanel
            {
                Spacing = 4,
                Children =
                {
                    SectionHeading("ITEMS (in eat order)"),
                    BoundItems(Helpers.cms(),
                        PanelTemplate(&XamlClosure_6.Build_26, context),
                        ItemTemplate(typeof(AutoEatPresetItemRowViewModel), &XamlClosure_6.Build_27, context)),
                },
            };

            var addableFoods = BoundItems(Helpers.cmu(),
                PanelTemplate(&XamlClosure_6.Build_28, context),
                ItemTemplate(typeof(CombatFoodItemViewModel), &XamlClosure_6.Build_29, context));
            addableFoods.Bind(Visual.IsVisibleProperty, PathTo(Helpers.cmx()));

            var addablePotions = BoundItems(Helpers.cmz(),
                PanelTemplate(&XamlClosure_6.Build_30, context),
                ItemTemplate(typeof(CombatPotionItemViewModel), &XamlClosure_6.Build_31, context));
            addablePotions.Bind(Visual.IsVisibleProperty, PathTo(Helpers.cnc()));

            var addItemsSection = new StackPanel
            {
                Spacing = 4,
                Children =
                {
                    SectionHeading("ADD ITEMS"),
                    Hint("Tap ★ (food/heal-potion) or ⬥ (boost potion) below to add/remove it from the active preset."),
                    addableFoods,
                    addablePotions,
                },
            };

            var autoEatPresetsArea = WithBinding(new StackPanel
            {
                Spacing = 6,
                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(0, 6, 0, 0),
                Width = 420,
                Children =
                {
                    PanelToggleButton("ToggleAutoEatPanelButton", Helpers.cmj(),
                        presetsLabel,
                        Chevron("▾", Helpers.cmm(), whenClosed: false),
                        Chevron("▸", Helpers.cmm(), whenClosed: true)),
                    CollapsiblePanel("AutoEatPanelBorder", Helpers.cmm(),
                        presetsSection,
                        presetItemsSection,
                        addItemsSection),
                },
            }, Visual.IsVisibleProperty, PathTo(Helpers.cmh()));

            var loadoutScroller = new ScrollViewer
            {
                Classes = { "ThinScrollbar" },
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                MaxHeight = 480,
                Content = new StackPanel
                {
                    Spacing = 10,
                    Children = { loadoutArea, autoEatPresetsArea },
                },
            };

            var header = new Border
            {
                [DockPanel.DockProperty] = Dock.Top,
                [Border.BackgroundProperty] = Resource("SolretecPanelBrush", Border.BackgroundProperty),
                [Border.BorderBrushProperty] = Resource("SolretecBorderBrush", Border.BorderBrushProperty),
                BorderThickness = new Thickness(0, 0, 0, 1),
                Padding = new Thickness(28, 18, 28, 20),
                Child = new StackPanel
                {
                    Spacing = 16,
                    Children = { titleRow, skillBars, styleSection, loadoutScroller },
                },
            };

            var overflowCaption = Caption("Inventory full — click an item to claim it", 10.5, "SolretecTextMutedBrush");
            overflowCaption.HorizontalAlignment = HorizontalAlignment.Center;
            var overflowItems = BoundItems(Helpers.cnh(),
                PanelTemplate(&XamlClosure_6.Build_32, context),
                ItemTemplate(typeof(CombatOverflowItemViewModel), &XamlClosure_6.Build_33, context));
            overflowItems.HorizontalAlignment = HorizontalAlignment.Center;

            var overflowBar = WithBinding(new Border
            {
                [DockPanel.DockProperty] = Dock.Top,
                [Border.BackgroundProperty] = Resource("SolretecPanelBrush", Border.BackgroundProperty),
                [Border.BorderBrushProperty] = Resource("SolretecBorderAccentBrush", Border.BorderBrushProperty),
                BorderThickness = new Thickness(0, 0, 0, 1),
                Padding = new Thickness(24, 8, 24, 8),
                Child = new StackPanel
                {
                    Spacing = 6,
                    Children = { overflowCaption, overflowItems },
                },
            }, Visual.IsVisibleProperty, PathTo(Helpers.cnf()));

            var areaSections = BoundItems(Helpers.cnj(),
                null,
                ItemTemplate(typeof(CombatAreaSectionViewModel), &XamlClosure_6.Build_34, context));
            areaSections.Padding = new Thickness(28, 20, 28, 20);

            var areaScroller = new ScrollViewer
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Content = areaSections,
            };

            view.Content = new DockPanel
            {
                Children = { header, overflowBar, areaScroller },
            };

            context.PopParent();
            ((System.ComponentModel.ISupportInitialize)view).EndInit();
            NameScope.SetNameScope(view, context.AvaloniaNameScope);
            context.AvaloniaNameScope.Complete();
        }

        private static unsafe nint Address(delegate*<IServiceProvider, object> build) => (nint)build;

        private static unsafe ItemsPanelTemplate PanelTemplate(delegate*<IServiceProvider, object> build, IServiceProvider context) =>
            new ItemsPanelTemplate
            {
                Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>((nint)build, context),
            };

        private static unsafe DataTemplate ItemTemplate(Type dataType, delegate*<IServiceProvider, object> build, IServiceProvider context) =>
            new DataTemplate
            {
                DataType = dataType,
                Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV3<Control>((nint)build, context),
            };

        private static ItemsControl BoundItems(IPropertyInfo itemsSource, ItemsPanelTemplate? itemsPanel, DataTemplate itemTemplate)
        {
            var items = new ItemsControl { ItemTemplate = itemTemplate };
            if (itemsPanel != null)
            {
                items.ItemsPanel = itemsPanel;
            }
            items.Bind(ItemsControl.ItemsSourceProperty, PathTo(itemsSource));
            return items;
        }

        private static CompiledBindingExtension PathTo(IPropertyInfo property, bool negate = false)
        {
            var builder = new Avalonia.Data.CompiledBindingPathBuilder();
            if (negate)
            {
                builder = builder.Not();
            }
            return new CompiledBindingExtension(builder
                .Property(property, Avalonia.Markup.Xaml.MarkupExtensions.CompiledBindings.PropertyInfoAccessorFactory.CreateInpcPropertyAccessor)
                .Build());
        }

        private static T WithBinding<T>(T target, AvaloniaProperty property, BindingBase binding) where T : AvaloniaObject
        {
            target.Bind(property, binding);
            return target;
        }

        private static Selector ButtonWithClasses(params string[] classes)
        {
            var selector = Selectors.OfType(null, typeof(Button));
            foreach (var name in classes)
            {
                selector = Selectors.Class(selector, name);
            }
            return selector;
        }

        private static Style CreateStyle(Selector selector, params SetterBase[] setters)
        {
            var style = new Style { Selector = selector };
            foreach (var setter in setters)
            {
                style.Add(setter);
            }
            return style;
        }
    }
}

#pragma warning restore 1591
