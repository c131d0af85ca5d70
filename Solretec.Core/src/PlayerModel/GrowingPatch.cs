/*
 * One planted herb: its patch and herb ids, planting and harvest-ready times, and whether compost
 * was used.
 */
namespace Solretec.Core.PlayerModel;

public sealed class GrowingPatch
{
    public string PatchId { get; set; } = "";
    public string HerbId { get; set; } = "";
    public DateTime PlantedAt { get; set; }
    public DateTime HarvestableAt { get; set; }
    public bool UseCompost { get; set; }
}
