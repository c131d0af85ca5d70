/*
 * One drop possibility: an item, its chance and a quantity range.
 */
namespace Solretec.Core.Content.Models;

public record DropEntry(
    string ItemId,
    double Chance,
    int MinQty,
    int MaxQty);
