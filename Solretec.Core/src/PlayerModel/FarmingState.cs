/*
 * Farm state; a new player starts with one unlocked patch and an empty patch list.
 */
namespace Solretec.Core.PlayerModel;

public sealed class FarmingState
{
    public int UnlockedPatches { get; set; } = 1;
    public List<GrowingPatch> Patches { get; set; } = new();
}
