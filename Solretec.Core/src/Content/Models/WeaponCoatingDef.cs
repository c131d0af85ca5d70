/*
 * Pairs a coating item ID with a status effect and charge count.
 */
using Solretec.Core.PlayerModel;

namespace Solretec.Core.Content.Models;

public sealed record WeaponCoatingDef(string ItemId, StatusEffectType Effect, int Charges);
