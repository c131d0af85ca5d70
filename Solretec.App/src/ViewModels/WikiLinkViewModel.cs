using Avalonia.Media;

namespace Solretec.App.ViewModels;

/// <summary>A link to another wiki entry ("obtained from", "used in"); <see cref="Target"/> is what it opens.</summary>
public sealed class WikiLinkViewModel(string title, string breadcrumbLabel, string pageTypeLabel, object target)
{
    public IImage? Icon => null;
    public string Title { get; } = title;
    public string BreadcrumbLabel { get; } = breadcrumbLabel;
    public string PageTypeLabel { get; } = pageTypeLabel;
    public object Target { get; } = target;
}
