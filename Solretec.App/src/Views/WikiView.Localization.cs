/*
 * Sets the text of this view's buttons from the current language at construction, on load and on
 * every language change, looking each one up by the key in its Tag.
 */
using System.Linq;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.VisualTree;
using Solretec.App.Services;
using Solretec.Core.Localization;

namespace Solretec.App.Views;

public partial class WikiView : UserControl
{
    public WikiView()
    {
        AvaloniaXamlLoader.Load(this);
        ApplyLocalization();
        Loaded += (_, _) => ApplyLocalization();
        LocalizationManager.LanguageChanged += OnLanguageChanged;
    }

    private void OnLanguageChanged(object? s, string lang)
    {
        ApplyLocalization();
    }

    private void ApplyLocalization()
    {
        var root = this.FindDescendantOfType<StackPanel>();
        if (root is null) return;
        // buttons carry their localization key in Tag
        foreach (var btn in root.GetVisualDescendants().OfType<Button>())
        {
            var source = btn.Tag as string;
            // Buttons with no key, or a Tag that is not a string, keep their existing content.
            if (string.IsNullOrEmpty(source)) continue;
            btn.Content = LocalizationManager.Get(source);
        }
    }
}
