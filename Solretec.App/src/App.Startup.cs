/*
 * Sets up the application's look and its first window. Initialize installs a view locator and a
 * resource dictionary of lazily built fonts, brushes, control themes and data templates, then adds
 * the Fluent theme and class-based styles whose setters look up those resources by key. Styles
 * come after the dictionary is assigned so those lookups can succeed. With a classic desktop
 * lifetime, the completion hook opens the main window bound to a new view model.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controls.Primitives;
using Avalonia.Data.Core;
using Avalonia.Data.Core.Plugins;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using Avalonia.Themes.Fluent;
using System.Linq;
using Solretec.App.ViewModels;
using Solretec.App.Views;

namespace Solretec.App;

public partial class App : Application
{
    /// <summary>
    /// The framework calls this before OnFrameworkInitializationCompleted, so every resource and
    /// style exists before any window is created.
    /// </summary>
    public override void Initialize()
    {
        InitializeLayout();
        // Force dark theme so Standard tokens (TextControlBackground, ButtonBackground…) resolve to dark
        RequestedThemeVariant = ThemeVariant.Dark;
    }

    /// <summary>
    /// Order matters: Resources must be assigned before the Resource(...) calls below, or the style
    /// setters would not find their keys.
    /// </summary>
    private void InitializeLayout()
    {
        RequestedThemeVariant = ThemeVariant.Dark;
        // Application-level data templates are searched last, so the ViewLocator only handles
        // content that no nearer template matches.
        DataTemplates.Add(new ViewLocator());

        // AddDeferred stores factories, not values: each Build method runs on the first lookup of
        // its key. The keys must match those used by Resource(...) below and by the views.
        var resources = new ResourceDictionary();
        resources.AddDeferred("CinzelDecorative", BuildCinzelDecorative);
        resources.AddDeferred("SolretecBgBrush", BuildSolretecBgBrush);
        resources.AddDeferred("SolretecPanelBrush", BuildSolretecPanelBrush);
        resources.AddDeferred("SolretecCardBrush", BuildSolretecCardBrush);
        resources.AddDeferred("SolretecIconBgBrush", BuildSolretecIconBgBrush);
        resources.AddDeferred("SolretecBorderBrush", BuildSolretecBorderBrush);
        resources.AddDeferred("SolretecBorderAccentBrush", BuildSolretecBorderAccentBrush);
        resources.AddDeferred("SolretecAccentBrush", BuildSolretecAccentBrush);
        resources.AddDeferred("SolretecGoldBrush", BuildSolretecGoldBrush);
        resources.AddDeferred("SolretecTextBrush", BuildSolretecTextBrush);
        resources.AddDeferred("SolretecTextMutedBrush", BuildSolretecTextMutedBrush);
        resources.AddDeferred("SolretecLabelBrush", BuildSolretecLabelBrush);
        resources.AddDeferred("CardButtonTheme", BuildCardButtonTheme);
        resources.AddDeferred("AvatarButtonTheme", BuildAvatarButtonTheme);
        resources.AddDeferred("InlineLinkButtonTheme", BuildInlineLinkButtonTheme);
        resources.AddDeferred("CardItemTheme", BuildCardItemTheme);
        resources.AddDeferred("SidebarItemTheme", BuildSidebarItemTheme);
        resources.AddDeferred("ThinScrollBarTheme", BuildThinScrollBarTheme);
        resources.AddDeferred("ActivityNodeCardTemplate", BuildActivityNodeCardTemplate);
        resources.AddDeferred("ActivityCraftingCardTemplate", BuildActivityCraftingCardTemplate);
        resources.AddDeferred("ActivityCraftingCardTemplatePhoto", BuildActivityCraftingCardTemplatePhoto);
        resources.AddDeferred("SidebarItemTemplate", BuildSidebarItemTemplate);
        resources.AddDeferred("PrimaryButtonTheme", BuildPrimaryButtonTheme);
        Resources = resources;

        // Each call resolves its value once, while the style is being built. The setter keeps that
        // object, so replacing a resource later does not change these styles.
        object? Resource(string key) => this.FindResource(key);

        // Styles added later win over earlier ones of equal specificity, so Fluent goes first and
        // the custom styles below override it.
        Styles.Add(new FluentTheme());

        // Strips the list chrome so that sidebar items draw against the surrounding panel.
        Styles.Add(new Style(x => x.OfType<ListBox>().Class("Sidebar"))
        {
            Setters =
            {
                new Setter(TemplatedControl.BackgroundProperty, Brushes.Transparent),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(0)),
            }
        });

        // CornerRadius 11 is half of the 22-pixel width and height, so a help icon renders as a
        // circle.
        Styles.Add(new Style(x => x.OfType<Button>().Class("helpicon"))
        {
            Setters =
            {
                new Setter(Layoutable.WidthProperty, 22d),
                new Setter(Layoutable.HeightProperty, 22d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(0)),
                new Setter(TemplatedControl.FontSizeProperty, 12d),
                new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                new Setter(ContentControl.HorizontalContentAlignmentProperty, HorizontalAlignment.Center),
                new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center),
                new Setter(TemplatedControl.BackgroundProperty, Brushes.Transparent),
                new Setter(TemplatedControl.BorderBrushProperty, Resource("SolretecBorderBrush")),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(11)),
                new Setter(TemplatedControl.ForegroundProperty, Resource("SolretecTextMutedBrush")),
                new Setter(InputElement.CursorProperty, new Cursor(StandardCursorType.Hand)),
            }
        });

        // The ":pointerover" pseudo-class makes this more specific than the base helpicon style,
        // so these three setters replace its values only while the pointer is over the button.
        Styles.Add(new Style(x => x.OfType<Button>().Class("helpicon").Class(":pointerover"))
        {
            Setters =
            {
                new Setter(TemplatedControl.BackgroundProperty, Resource("SolretecIconBgBrush")),
                new Setter(TemplatedControl.BorderBrushProperty, Resource("SolretecAccentBrush")),
                new Setter(TemplatedControl.ForegroundProperty, Resource("SolretecTextBrush")),
            }
        });

        // MaxWidth 400 caps the popover width, so long help text wraps instead of widening it.
        Styles.Add(new Style(x => x.OfType<Border>().Class("helppopover"))
        {
            Setters =
            {
                new Setter(Border.BackgroundProperty, Resource("SolretecCardBrush")),
                new Setter(Border.BorderBrushProperty, Resource("SolretecBorderBrush")),
                new Setter(Border.BorderThicknessProperty, new Thickness(1)),
                new Setter(Border.CornerRadiusProperty, new CornerRadius(8)),
                new Setter(Decorator.PaddingProperty, new Thickness(18)),
                new Setter(Layoutable.MaxWidthProperty, 400d),
            }
        });

        Styles.Add(new Style(x => x.OfType<TextBlock>().Class("helpheading"))
        {
            Setters =
            {
                new Setter(TextBlock.FontSizeProperty, 10.5),
                new Setter(TextBlock.FontWeightProperty, FontWeight.SemiBold),
                new Setter(TextBlock.LetterSpacingProperty, 0.5),
                new Setter(TextBlock.ForegroundProperty, Resource("SolretecLabelBrush")),
            }
        });

        // Template() reaches inside each ThinScrollbar ScrollViewer's own template and swaps the
        // control theme of its ScrollBar parts.
        Styles.Add(new Style(x => x.OfType<ScrollViewer>().Class("ThinScrollbar").Template().OfType<ScrollBar>())
        {
            Setters =
            {
                new Setter(StyledElement.ThemeProperty, Resource("ThinScrollBarTheme")),
            }
        });

        // Sets transparent defaults for background, border and shadow, so hovering only changes
        // colours and thickness. A zero-size transparent shadow gives the hover state a value to
        // replace.
        Styles.Add(new Style(x => x.OfType<Border>().Class("ring"))
        {
            Setters =
            {
                new Setter(Border.BackgroundProperty, Brushes.Transparent),
                new Setter(Border.BorderBrushProperty, Brushes.Transparent),
                new Setter(Border.BorderThicknessProperty, new Thickness(1.5)),
                new Setter(Border.BoxShadowProperty, BoxShadows.Parse("0 0 0 0 Transparent")),
            }
        });

        // Colours are ARGB. The 0x40 alpha is about 25 % opacity for the background tint, and #80
        // is about 50 % for the glow. The glow has blur 14 and spread 2. The border grows from 1.5
        // to 2, which takes 0.5 from the child's space on each side.
        Styles.Add(new Style(x => x.OfType<Border>().Class("ring").Class(":pointerover"))
        {
            Setters =
            {
                new Setter(Border.BackgroundProperty, new ImmutableSolidColorBrush(Color.FromUInt32(0x40ED93B1))),
                new Setter(Border.BorderBrushProperty, Resource("SolretecAccentBrush")),
                new Setter(Border.BorderThicknessProperty, new Thickness(2)),
                new Setter(Border.BoxShadowProperty, BoxShadows.Parse("0 0 14 2 #80ED93B1")),
            }
        });
    }

    public override void OnFrameworkInitializationCompleted()
    {
        // Only a classic desktop lifetime gets a window here; under any other lifetime this method
        // creates nothing.
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            // A fresh MainWindowViewModel becomes the window's DataContext, so the window's
            // bindings resolve against it.
            desktop.MainWindow = new MainWindow
            {
                DataContext = new MainWindowViewModel(),
            };
        }

        // The base call runs after MainWindow is assigned.
        base.OnFrameworkInitializationCompleted();
    }
}
