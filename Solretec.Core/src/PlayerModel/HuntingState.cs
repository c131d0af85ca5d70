namespace Solretec.Core.PlayerModel;

public sealed class HuntingState
{
    /// <summary>
    /// Both target ids are nullable, so a state with no area or enemy chosen is valid.
    /// </summary>
    public string? TargetAreaId { get; set; }
    public string? TargetEnemyId { get; set; }
    public int KillsInContract { get; set; }
    public bool AutoRenew { get; set; }

    /// <summary>Record of the last completed contract's outputs.</summary>
    public string? LastRewardAreaId { get; set; }
    /// <summary>
    /// Gold is a long, the same width as Wallet.Gold.
    /// </summary>
    public long LastRewardGold { get; set; }
    public string? LastRewardItemId { get; set; }
    public int LastRewardItemQty { get; set; }

    // Last creature-guaranteed drop of the completed contract.
    public string? LastGuaranteedItemId { get; set; }
    public int LastGuaranteedItemQty { get; set; }
}
