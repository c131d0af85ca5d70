/*
 * Holds a category title and its cards; neither changes after construction, so nothing notifies.
 */
namespace Solretec.App.ViewModels;

/// <summary>The achievements of one category.</summary>
public sealed class AchievementGroupViewModel(string title, IReadOnlyList<AchievementCardViewModel> achievements)
{
    public string Title { get; } = title;
    public IReadOnlyList<AchievementCardViewModel> Achievements { get; } = achievements;
}
