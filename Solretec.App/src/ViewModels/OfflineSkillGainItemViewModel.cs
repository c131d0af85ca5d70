namespace Solretec.App.ViewModels;

/// <summary>XP gained in one skill while away, with the levels gained if any.</summary>
public sealed class OfflineSkillGainItemViewModel(string name, int levelBefore, int levelAfter, long experience)
{
    public string Name { get; } = name;
    public bool HasRankUp => levelAfter > levelBefore;
    public string RankLabel => $"Lv {levelBefore} → {levelAfter}";
    public string GainLabel => $"+{experience:N0} XP";
}
