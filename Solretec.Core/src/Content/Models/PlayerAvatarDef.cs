/*
 * Immutable record with value equality, holding a player avatar's id, display text and icon path.
 */
namespace Solretec.Core.Content.Models;

public record PlayerAvatarDef(
    string Id,
    string DisplayName,
    string Description,
    string IconPath);
