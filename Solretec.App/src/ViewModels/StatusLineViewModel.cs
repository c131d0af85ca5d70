namespace Solretec.App.ViewModels;

/// <summary>
/// One line of a skill page's header (tool, potion, cape, fire, ...): its text and whether it shows. The views
/// name the same pair differently, hence the aliases.
/// </summary>
public sealed class StatusLineViewModel(string text, bool isActive)
{
    public static StatusLineViewModel None { get; } = new("", false);

    public string Text { get; } = text;
    public bool IsActive { get; } = isActive;

    public string Label => Text;
    public string Line => Text;
    public string StatusText => Text;
    public string CurrentStatusLine => Text;
    public bool IsVisible => IsActive;
    public bool HasBonus => IsActive;
    public bool HasLine => IsActive;
    public bool HasStatusLine => IsActive;
}
