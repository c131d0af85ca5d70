namespace Solretec.Core.PlayerModel;

public sealed class PlayerCosmetics
{
    /// <summary>
    /// Cosmetic ids the player has unlocked.
    /// </summary>
    public List<string> UnlockedIds { get; set; } = new();

    /// <summary>
    /// Null means nothing is equipped in that cosmetic slot.
    /// </summary>
    public string? EquippedTitleId { get; set; }
    public string? EquippedPortraitBorderId { get; set; }
}
