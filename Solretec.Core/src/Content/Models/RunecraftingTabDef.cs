using System.Collections.Generic;

namespace Solretec.Core.Content.Models;

/// <summary>
/// A tab of runecrafting runes. Mirrors
/// <see cref="SmithingTabDef"/> on the smithing screen.
/// </summary>
public sealed record RunecraftingTabDef(
    string Id,
    string DisplayName,
    IReadOnlyList<RunecraftingRuneDef> Runes);
