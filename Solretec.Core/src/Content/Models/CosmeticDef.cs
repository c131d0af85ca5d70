/*
 * Links an item id to a cosmetic kind and its string value.
 */
namespace Solretec.Core.Content.Models;

public enum CosmeticKind : byte { Show, HairColor, EyeColor, BodyStyle, Title, PortraitBorder }

public record CosmeticDef(
    string ItemId,
    CosmeticKind Kind,
    string Value
);
