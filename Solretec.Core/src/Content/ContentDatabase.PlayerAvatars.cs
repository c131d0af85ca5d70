using Solretec.Core.Content.Models;

namespace Solretec.Core.Content;

public static partial class ContentDatabase
{
    /// <summary>The portraits a player can choose; the first is the one a new player starts with.</summary>
    public static IReadOnlyList<PlayerAvatarDef> PlayerAvatars { get; } =
    [
        new("wandering_scholar", "Wandering Scholar", "A traveller who reads by campfire light.", ""),
        new("forest_warden", "Forest Warden", "A keeper of the old woods.", ""),
        new("tide_runner", "Tide Runner", "A sailor who knows every current.", ""),
    ];
}
