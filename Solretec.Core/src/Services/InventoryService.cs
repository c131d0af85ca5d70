/*
 * Manages a player's bag and the separate combat overflow list by changing the lists on the Player
 * directly. Three kinds of ItemStack share the one Items list: plain stacks keyed by item id,
 * unique-catch stacks flagged IsUniqueCatch, and unique gear stacks that point through
 * UniqueInstanceId at a UniqueItemInstance in player.UniqueItems. The gear methods keep those two
 * lists paired, adding or removing an instance together with its stack. Adds check capacity only
 * when they must open a new stack, and the HasSpaceFor methods repeat the merge-or-free-slot test
 * their add counterparts use. New stacks get their tab from TabFor, which reads the item and
 * equipment definitions.
 */
using Solretec.Core.PlayerModel;

namespace Solretec.Core.Services;

using Solretec.Core.Content.Models;
using Solretec.Core.Skills;

/// <summary>
/// Keeps a player's bag: plain stacks, unique-catch stacks and unique gear stacks share one
/// capacity counted in stacks, not items. A new stack goes to the first tab whose auto-filter
/// matches its item, else to the first tab.
/// </summary>
public sealed class InventoryService
{
    /// <summary>
    /// Upper bound on entries in CombatOverflow; AddToOverflow evicts the entry at index 0 to stay
    /// within it.
    /// </summary>
    public const int MaxOverflowSlots = 20;

    /// <summary>
    /// Lookups built once per service from ContentDatabase; TabFor uses item definitions for
    /// category and rarity and equipment definitions for slot.
    /// </summary>
    private readonly ItemDefinitionRepository _items = new();
    private readonly EquipmentDefinitionRepository _equipment = new();

    /// <summary>
    /// Merges into the single plain stack of this id, ignoring unique-catch and unique gear stacks.
    /// A merge never needs capacity because the stack count is unchanged, so only opening a
    /// brand-new stack can return false.
    /// </summary>
    public bool AddItem(Player player, string itemId, int amount)
    {
        ArgumentNullException.ThrowIfNull(player);

        var existing = player.Inventory.Items.FirstOrDefault(x => x.ItemId == itemId && x.UniqueInstanceId == null && !x.IsUniqueCatch);
        if (existing != null)
        {
            existing.Amount += amount;
            return true;
        }

        // Capacity counts stacks: with Capacity 30 and 30 stacks of any kind, a new id is refused
        // while an id already present still merges.
        if (player.Inventory.Items.Count >= player.Inventory.Capacity)
            return false;

        player.Inventory.Items.Add(new ItemStack { ItemId = itemId, Amount = amount, TabIndex = TabFor(player, itemId) });
        return true;
    }

    /// <summary>
    /// Same flow as AddItem but for the separate unique-catch stack of the id, so a plain stack and
    /// a catch stack of one id take two slots.
    /// </summary>
    public bool AddUniqueCatch(Player player, string itemId, int amount)
    {
        ArgumentNullException.ThrowIfNull(player);
        var existing = player.Inventory.Items.FirstOrDefault(x => x.ItemId == itemId && x.IsUniqueCatch);
        if (existing != null)
        {
            existing.Amount += amount;
            return true;
        }
        if (player.Inventory.Items.Count >= player.Inventory.Capacity)
            return false;
        player.Inventory.Items.Add(new ItemStack { ItemId = itemId, Amount = amount, IsUniqueCatch = true, TabIndex = TabFor(player, itemId) });
        return true;
    }

    /// <summary>
    /// Mirrors AddUniqueCatch: true if a catch stack of the id exists to merge into, or a free slot
    /// remains.
    /// </summary>
    public bool HasSpaceForUniqueCatch(Player player, string itemId)
    {
        ArgumentNullException.ThrowIfNull(player);
        return player.Inventory.Items.Any(x => x.ItemId == itemId && x.IsUniqueCatch) ||
               player.Inventory.Items.Count < player.Inventory.Capacity;
    }

    /// <summary>
    /// Returns the instance now holding the item. That is an existing instance with the same base
    /// id and equal bonuses, whose stack grows by one and the passed bonuses are not kept.
    /// Otherwise it is a new instance with its own one-item stack, or null when nothing matches and
    /// the bag is full.
    /// </summary>
    public UniqueItemInstance? AddUniqueItem(Player player, string baseItemId, IReadOnlyList<EquipmentStatBonus> bonuses)
    {
        ArgumentNullException.ThrowIfNull(player);

        var existingStack = FindMatchingUniqueStack(player, baseItemId, bonuses);
        if (existingStack != null)
        {
            existingStack.Amount += 1;
            // First cannot miss here, since FindMatchingUniqueStack only returns stacks whose
            // instance it found in UniqueItems.
            return player.UniqueItems.First(u => u.Id == existingStack.UniqueInstanceId);
        }

        if (!HasSpaceForUnique(player))
            return null;

        // ToList gives the instance its own list, so later changes to the caller's list do not
        // reach it.
        var instance = new UniqueItemInstance { BaseItemId = baseItemId, Bonuses = bonuses.ToList() };
        player.UniqueItems.Add(instance);
        player.Inventory.Items.Add(new ItemStack { ItemId = baseItemId, Amount = 1, UniqueInstanceId = instance.Id, TabIndex = TabFor(player, baseItemId) });
        return instance;
    }

    /// <summary>
    /// Folds unique gear stacks that share a base id and have equal bonuses into the earliest such
    /// stack in bag order, deleting the other stacks and their instances. Example: three matching
    /// stacks with amounts 1, 2 and 1 leave one stack of 4 and one instance.
    /// </summary>
    public void ConsolidateUniqueItems(Player player)
    {
        ArgumentNullException.ThrowIfNull(player);

        // A snapshot, because Items and UniqueItems change inside the loops; removed stacks stay
        // in it, which is why the merged set is needed.
        var uniqueStacks = player.Inventory.Items.Where(x => x.UniqueInstanceId != null).ToList();

        var merged = new HashSet<ItemStack>();
        foreach (var stackA in uniqueStacks)
        {
            // A stack already folded into an earlier one is gone from the bag and must neither
            // absorb others nor be added twice.
            if (merged.Contains(stackA))
                continue;

            if (stackA.UniqueInstanceId == null)
                continue;

            var instA = player.UniqueItems.FirstOrDefault(u => u.Id == stackA.UniqueInstanceId.Value);
            if (instA == null)
                continue;

            foreach (var stackB in uniqueStacks)
            {
                if (stackB == stackA || merged.Contains(stackB))
                    continue;
                if (stackB.ItemId != stackA.ItemId)
                    continue;
                if (stackB.UniqueInstanceId == null)
                    continue;

                var instB = player.UniqueItems.FirstOrDefault(u => u.Id == stackB.UniqueInstanceId.Value);
                if (instB == null)
                    continue;

                // The survivor keeps instA's id; instB is removed so no instance is left without a
                // stack.
                if (BonusesEqual(instA.Bonuses, instB.Bonuses))
                {
                    stackA.Amount += stackB.Amount;
                    player.Inventory.Items.Remove(stackB);
                    player.UniqueItems.Remove(instB);
                    merged.Add(stackB);
                }
            }
        }
    }

    /// <summary>
    /// Scans in bag order for a unique gear stack of this base id whose instance has equal bonuses.
    /// Stacks whose instance is absent from UniqueItems are skipped, so a returned stack always has
    /// one.
    /// </summary>
    private static ItemStack? FindMatchingUniqueStack(Player player, string baseItemId, IReadOnlyList<EquipmentStatBonus> bonuses)
    {
        foreach (var stack in player.Inventory.Items)
        {
            if (stack.ItemId != baseItemId)
                continue;

            if (stack.UniqueInstanceId == null)
                continue;

            var instance = player.UniqueItems.FirstOrDefault(u => u.Id == stack.UniqueInstanceId.Value);
            if (instance == null)
                continue;

            if (BonusesEqual(instance.Bonuses, bonuses.ToList()))
                return stack;
        }

        return null;
    }

    /// <summary>
    /// Order-insensitive: both lists are sorted by Stat then Operation and compared pairwise, with
    /// Value equal within 0.0001. Example: stat X at 5 plus stat Y at 3 equals the same two entries
    /// in reverse order with X at 5.00005.
    /// </summary>
    private static bool BonusesEqual(List<EquipmentStatBonus> a, List<EquipmentStatBonus> b)
    {
        // Different counts can never pair up, and this also keeps the index loop from running past
        // the end of sortedB.
        if (a.Count != b.Count)
            return false;

        var sortedA = a.OrderBy(x => x.Stat).ThenBy(x => x.Operation).ToList();
        var sortedB = b.OrderBy(x => x.Stat).ThenBy(x => x.Operation).ToList();

        for (var i = 0; i < sortedA.Count; i++)
        {
            if (sortedA[i].Stat != sortedB[i].Stat ||
                sortedA[i].Operation != sortedB[i].Operation ||
                Math.Abs(sortedA[i].Value - sortedB[i].Value) > 0.0001)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Only the free-slot test, with no merge lookup; the other overloads try a matching stack
    /// before falling back to it.
    /// </summary>
    public bool HasSpaceForUnique(Player player)
    {
        ArgumentNullException.ThrowIfNull(player);
        return player.Inventory.Items.Count < player.Inventory.Capacity;
    }

    /// <summary>
    /// Follows the same three branches as ReturnUniqueItemToBag. It is true when this instance
    /// still has a stack, when another stack has the same base id and equal bonuses, or when a slot
    /// is free.
    /// </summary>
    public bool HasSpaceForUnique(Player player, Guid uniqueInstanceId)
    {
        ArgumentNullException.ThrowIfNull(player);

        if (player.Inventory.Items.Any(x => x.UniqueInstanceId == uniqueInstanceId))
            return true;

        var instance = player.UniqueItems.FirstOrDefault(u => u.Id == uniqueInstanceId);
        if (instance != null)
        {
            var match = FindMatchingUniqueStack(player, instance.BaseItemId, instance.Bonuses);
            if (match != null)
                return true;
        }

        return player.Inventory.Items.Count < player.Inventory.Capacity;
    }

    /// <summary>
    /// Puts one unit of a known instance back in the bag; an unknown id does nothing. It grows the
    /// instance's own stack, else a stack with equal base id and bonuses, else opens a new stack,
    /// and it makes no capacity check itself.
    /// </summary>
    public void ReturnUniqueItemToBag(Player player, Guid uniqueInstanceId)
    {
        ArgumentNullException.ThrowIfNull(player);

        var instance = player.UniqueItems.FirstOrDefault(u => u.Id == uniqueInstanceId);
        if (instance == null)
            return;

        var existingStack = player.Inventory.Items.FirstOrDefault(x => x.UniqueInstanceId == uniqueInstanceId);
        if (existingStack != null)
        {
            existingStack.Amount += 1;
            return;
        }

        var matchStack = FindMatchingUniqueStack(player, instance.BaseItemId, instance.Bonuses);
        if (matchStack != null)
        {
            matchStack.Amount += 1;
            // The unit now counts under the matching stack's instance, leaving this instance with
            // no stack, so it is dropped to keep UniqueItems paired with the bag.
            player.UniqueItems.Remove(instance);
        }
        else
        {
            player.Inventory.Items.Add(new ItemStack
            {
                ItemId = instance.BaseItemId,
                Amount = 1,
                UniqueInstanceId = uniqueInstanceId,
                TabIndex = TabFor(player, instance.BaseItemId)
            });
        }
    }

    /// <summary>
    /// Mirrors AddUniqueItem: a matching stack can absorb the item, otherwise a free slot is
    /// needed.
    /// </summary>
    public bool HasSpaceForUnique(Player player, string baseItemId, IReadOnlyList<EquipmentStatBonus> bonuses)
    {
        ArgumentNullException.ThrowIfNull(player);
        return
            FindMatchingUniqueStack(player, baseItemId, bonuses) != null ||
            player.Inventory.Items.Count < player.Inventory.Capacity;
    }

    /// <summary>
    /// Takes from the plain stack only and refuses a partial removal. A stack brought to zero is
    /// removed so it stops using a slot.
    /// </summary>
    public bool RemoveItem(Player player, string itemId, int amount)
    {
        ArgumentNullException.ThrowIfNull(player);

        var stack = player.Inventory.Items.FirstOrDefault(x => x.ItemId == itemId && x.UniqueInstanceId == null && !x.IsUniqueCatch);
        if (stack == null || stack.Amount < amount)
            return false;

        stack.Amount -= amount;
        if (stack.Amount <= 0)
            player.Inventory.Items.Remove(stack);

        return true;
    }

    /// <summary>
    /// Same rules as RemoveItem, applied to the unique-catch stack of the id.
    /// </summary>
    public bool RemoveUniqueCatch(Player player, string itemId, int amount)
    {
        ArgumentNullException.ThrowIfNull(player);
        var stack = player.Inventory.Items.FirstOrDefault(x => x.ItemId == itemId && x.IsUniqueCatch);
        if (stack == null || stack.Amount < amount)
            return false;
        stack.Amount -= amount;
        if (stack.Amount <= 0)
            player.Inventory.Items.Remove(stack);
        return true;
    }

    /// <summary>
    /// Removing the last unit also drops the instance from UniqueItems, keeping the two lists
    /// paired; a non-positive amount is refused before any change.
    /// </summary>
    public bool RemoveUniqueItem(Player player, Guid uniqueInstanceId, int amount = 1)
    {
        ArgumentNullException.ThrowIfNull(player);

        if (amount <= 0) return false;

        var stack = player.Inventory.Items.FirstOrDefault(x => x.UniqueInstanceId == uniqueInstanceId);
        if (stack == null || stack.Amount < amount) return false;

        stack.Amount -= amount;
        if (stack.Amount <= 0)
        {
            player.Inventory.Items.Remove(stack);
            player.UniqueItems.RemoveAll(u => u.Id == uniqueInstanceId);
        }

        return true;
    }

    /// <summary>
    /// Mirrors AddItem: true when a plain stack exists to merge into or a slot is free.
    /// </summary>
    public bool HasSpaceFor(Player player, string itemId)
    {
        ArgumentNullException.ThrowIfNull(player);
        return player.Inventory.Items.Any(x => x.ItemId == itemId && x.UniqueInstanceId == null && !x.IsUniqueCatch) ||
               player.Inventory.Items.Count < player.Inventory.Capacity;
    }

    /// <summary>
    /// Flips the lock on the first stack of any kind with this id in bag order. If a plain and a
    /// unique stack share an id, only the earlier one changes.
    /// </summary>
    public bool ToggleLocked(Player player, string itemId)
    {
        ArgumentNullException.ThrowIfNull(player);
        var stack = player.Inventory.Items.FirstOrDefault(x => x.ItemId == itemId);
        if (stack == null) return false;
        stack.Locked = !stack.Locked;
        return true;
    }

    /// <summary>
    /// Entries are keyed only by item id, and the bag's capacity plays no part. With all
    /// MaxOverflowSlots in use, a new id evicts index 0, the earliest-added entry still present,
    /// since merges do not move entries.
    /// </summary>
    public void AddToOverflow(Player player, string itemId, int amount)
    {
        ArgumentNullException.ThrowIfNull(player);

        var existing = player.CombatOverflow.FirstOrDefault(x => x.ItemId == itemId);
        if (existing != null)
        {
            existing.Amount += amount;
            return;
        }

        if (player.CombatOverflow.Count >= MaxOverflowSlots)
            player.CombatOverflow.RemoveAt(0);

        player.CombatOverflow.Add(new OverflowStack { ItemId = itemId, Amount = amount });
    }

    /// <summary>
    /// Moves a whole overflow entry into the bag or leaves it untouched. HasSpaceFor uses the same
    /// plain-stack test as AddItem, so the AddItem call succeeds, and only then is the entry
    /// removed.
    /// </summary>
    public bool ClaimOverflowItem(Player player, string itemId)
    {
        ArgumentNullException.ThrowIfNull(player);

        var overflow = player.CombatOverflow.FirstOrDefault(x => x.ItemId == itemId);
        if (overflow == null || !HasSpaceFor(player, overflow.ItemId))
            return false;

        AddItem(player, overflow.ItemId, overflow.Amount);
        player.CombatOverflow.Remove(overflow);
        return true;
    }

    public bool HasAtLeast(Player player, string itemId, int amount)
    {
        ArgumentNullException.ThrowIfNull(player);
        // Looks only at the plain stack with this id, the same one RemoveItem takes from.
        var stack = player.Inventory.Items.FirstOrDefault(x => x.ItemId == itemId && x.UniqueInstanceId == null && !x.IsUniqueCatch);
        return stack != null && stack.Amount >= amount;
    }

    /// <summary>
    /// Reads the plain stack only; unique-catch and unique gear stacks of the id are not counted,
    /// and no stack gives 0.
    /// </summary>
    public int GetQuantity(Player player, string itemId)
    {
        ArgumentNullException.ThrowIfNull(player);
        return player.Inventory.Items.FirstOrDefault(x => x.ItemId == itemId && x.UniqueInstanceId == null && !x.IsUniqueCatch)?.Amount ?? 0;
    }

    /// <summary>
    /// Sorts the items of a single tab by the supplied comparison.
    /// Items not belonging to the requested tab keep their relative order; the sorted tab items are placed after them.
    /// </summary>
    public void SortTab(Player player, Func<ItemStack, bool> belongsToTab, Comparison<ItemStack> comparison)
    {
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(belongsToTab);
        ArgumentNullException.ThrowIfNull(comparison);
        // List.Sort is not stable, so tab items the comparison ranks equal may change places.
        var inTab = player.Inventory.Items.Where(belongsToTab).ToList();
        inTab.Sort(comparison);
        // Wrapped in a lambda because RemoveAll takes a Predicate, not the Func.
        player.Inventory.Items.RemoveAll(i => belongsToTab(i));
        player.Inventory.Items.AddRange(inTab);
    }

    /// <summary>
    /// Sets rather than toggles, so a tab with mixed lock states ends uniform.
    /// </summary>
    public void SetTabLocked(Player player, Func<ItemStack, bool> belongsToTab, bool locked)
    {
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(belongsToTab);
        foreach (var stack in player.Inventory.Items.Where(belongsToTab))
            stack.Locked = locked;
    }

    /// <summary>
    /// Rejects indexes outside TabNames and names empty after trimming; otherwise stores the
    /// trimmed text.
    /// </summary>
    public bool RenameTab(Player player, int tabIndex, string name)
    {
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(name);
        if (tabIndex < 0 || tabIndex >= player.Inventory.TabNames.Count)
            return false;

        var trimmed = name.Trim();
        if (trimmed.Length == 0)
            return false;

        player.Inventory.TabNames[tabIndex] = trimmed;
        return true;
    }

    /// <summary>
    /// Only TabIndex changes; the stack's position in Items stays the same. The index is checked
    /// against TabNames, the bound RenameTab and SetTabFilter also use.
    /// </summary>
    public bool MoveToTab(Player player, ItemStack stack, int targetTabIndex)
    {
        ArgumentNullException.ThrowIfNull(player);
        ArgumentNullException.ThrowIfNull(stack);
        if (targetTabIndex < 0 || targetTabIndex >= player.Inventory.TabNames.Count)
            return false;

        stack.TabIndex = targetTabIndex;
        return true;
    }

    /// <summary>
    /// The tab a new stack of <paramref name="itemId"/> goes to: the first whose filter matches the
    /// item's category (and its slot and minimum rarity, where set), else the first tab. Gear counts
    /// as Equipment, tools as Tools, food and potions as Consumables, anything else as Materials.
    /// </summary>
    private int TabFor(Player player, string itemId)
    {
        var item = _items.GetById(itemId);
        // An equipment definition takes priority: anything with a slot counts as Equipment
        // whatever its item category.
        var slot = _equipment.GetById(itemId)?.Slot;
        var category = slot is not null ? TabCategoryFilter.Equipment : item?.Category switch
        {
            ItemCategory.Tool => TabCategoryFilter.Tools,
            ItemCategory.Cooking or ItemCategory.Alchemy => TabCategoryFilter.Consumables,
            _ => TabCategoryFilter.Materials,
        };
        // Null filters are skipped, and an unknown item has a null rarity, so any filter with
        // MinRarity rejects it. Example: filters [null, Tools, Equipment with slot X] send gear of
        // slot X to tab 2.
        var tab = player.Inventory.TabFilters.FindIndex(f => f is not null && f.Category == category
            && (f.EquipmentSlot is null || f.EquipmentSlot == slot) && (f.MinRarity is null || item?.Rarity >= f.MinRarity));
        // FindIndex gives -1 when nothing matches, which becomes tab 0.
        return Math.Max(tab, 0);
    }

    /// <summary>
    /// TabFilters may be shorter than TabNames, so it is padded with nulls up to tabIndex; TabFor
    /// treats those as no filter.
    /// </summary>
    public bool SetTabFilter(Player player, int tabIndex, TabFilterRule filter)
    {
        ArgumentNullException.ThrowIfNull(player);
        if (tabIndex < 0 || tabIndex >= player.Inventory.TabNames.Count)
            return false;

        var filters = player.Inventory.TabFilters;
        while (filters.Count <= tabIndex)
            filters.Add(null);
        filters[tabIndex] = filter;
        return true;
    }
}
