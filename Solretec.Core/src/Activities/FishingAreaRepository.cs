/*
 * Maps each fish id to the fishing area listing it, built once from the content tables; if several
 * areas list a fish, the first area wins.
 */
using Solretec.Core.Content;
using Solretec.Core.Content.Models;

namespace Solretec.Core.Activities;

public sealed class FishingAreaRepository : IFishingAreaRepository
{
    private readonly Dictionary<string, FishingAreaDef> _byFishId = new();

    public FishingAreaRepository()
    {
        foreach (var area in ContentDatabase.FishingAreas)
        {
            foreach (var fish in area.Fish)
            {
                _byFishId.TryAdd(fish.Id, area);
            }
        }
    }

    /// <summary>
    /// Null means no area lists the fish.
    /// </summary>
    public FishingAreaDef? GetAreaForFish(string fishId)
        => _byFishId.GetValueOrDefault(fishId);
}
