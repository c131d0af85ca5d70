using Avalonia.Media.Imaging;
using Solretec.Core.Content.Models;

namespace Solretec.App.ViewModels;

/// <summary>
/// One bone on the Prayer page: burying it is the bone's activity (a click starts or stops it, as on the skill
/// pages).
/// </summary>
public sealed class PrayerBoneCardViewModel(GameService game, PrayerBoneDef bone, Action<ActivityCardViewModel> toggle)
    : ActivityCardViewModel(game, bone, toggle)
{
    public string Name => DisplayName;
    public long Xp => Definition.XpPerAction;
    public string Description { get; } = game.ItemDefinitions.GetById(bone.Id)?.Tooltip ?? "";
    public bool HasDescription => Description.Length > 0;
    public string Requirement => $"Prayer level {Definition.RequiredLevel}";
    public bool HasRequirement => true;
    public string OwnedText => Owned(Id).ToString("N0");
    public bool HasEnough => Owned(Id) > 0;
    public Bitmap? Icon => null;
    public bool HasIcon => Icon is not null;
    public string TotalTimeLeft => TimeLeftDisplay;

    public override void Refresh(DateTime now)
    {
        base.Refresh(now);
        OnPropertyChanged(nameof(OwnedText));
        OnPropertyChanged(nameof(HasEnough));
        OnPropertyChanged(nameof(TotalTimeLeft));
    }
}
