/*
 * Maps a fish id to its fishing area definition, or null.
 */
using Solretec.Core.Content.Models;

namespace Solretec.Core.Activities;

public interface IFishingAreaRepository
{
    FishingAreaDef? GetAreaForFish(string fishId);
}
