/*
 * Builds one in-memory index of activity definitions from the static content tables, keyed by each
 * definition's Id, and serves lookups by id plus enumeration of every entry. The constructor feeds
 * both the flat lists and the lists nested inside fishing areas, tabs and tab groups through
 * AddRange, in a fixed order. The index is written only during construction, so afterwards it is
 * only read.
 */
using Solretec.Core.Content;
using Solretec.Core.Content.Models;

namespace Solretec.Core.Activities;

public sealed class ActivityDefinitionRepository : IActivityDefinitionRepository
{
    private readonly Dictionary<string, IActivityDefinition> _index = new();

    public ActivityDefinitionRepository()
    {
        AddRange(ContentDatabase.MiningNodes);
        AddRange(ContentDatabase.WoodcuttingTrees);
        AddRange(ContentDatabase.FarmingHerbs);
        AddRange(ContentDatabase.SmeltingRecipes);
        AddRange(ContentDatabase.FiremakingLogs);
        AddRange(ContentDatabase.PrayerBones);

        foreach (var area in ContentDatabase.FishingAreas)
        {
            AddRange(area.Fish);
        }

        foreach (var tab in ContentDatabase.SmithingTabs)
        {
            AddRange(tab.Items);
        }
        foreach (var tab in ContentDatabase.FletchingTabs)
        {
            AddRange(tab.Items);
        }
        foreach (var tab in ContentDatabase.RunecraftingTabs)
        {
            AddRange(tab.Runes);
        }
        foreach (var tab in ContentDatabase.CookingTabs)
        {
            AddRange(tab.Recipes);
        }
        foreach (var tab in ContentDatabase.AlchemyTabs)
        {
            AddRange(tab.Potions);
        }
        foreach (var tab in ContentDatabase.CraftingTabs)
        foreach (var group in tab.Groups)
        {
            AddRange(group.Items);
        }
        foreach (var tab in ContentDatabase.TailoringTabs)
        foreach (var group in tab.Groups)
        {
            AddRange(group.Items);
        }
    }

    /// <summary>
    /// Returns null when no definition was registered under the id.
    /// </summary>
    public IActivityDefinition? GetById(string activityId)
        => _index.GetValueOrDefault(activityId);

    /// <summary>Every definition, in registration order.</summary>
    public IReadOnlyCollection<IActivityDefinition> All => _index.Values;

    private void AddRange<T>(IEnumerable<T> items) where T : IActivityDefinition
    {
        foreach (var item in items)
        {
            // TryAdd keeps the first definition seen for an id and silently skips later
            // duplicates, so registration order in the constructor decides which one wins.
            _index.TryAdd(item.Id, item);
        }
    }
}
