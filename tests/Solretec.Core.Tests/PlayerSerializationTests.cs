/*
 * Checks that a Player with state set in every nested part survives a System.Text.Json round trip.
 * The player is serialized, deserialized and serialized again, and spot checks then read values
 * from the loaded copy.
 */
using System.Text.Json;
using Solretec.Core.Combat;
using Solretec.Core.PlayerModel;

namespace Solretec.Core.Tests;

public class PlayerSerializationTests
{
    [Fact]
    public void SavedPlayerLoadsWithItsState()
    {
        var player = new Player { Id = Guid.NewGuid(), Name = "Ada" };
        player.Skills.All["mining"] = new SkillProgress { Level = 7, Experience = 900 };
        player.Inventory.Items.Add(new ItemStack { ItemId = "copper_ore", Amount = 12 });
        player.Wallet.Gold = 345;
        player.Equipment.Slots[EquipmentSlot.Weapon] = "bronze_sword";
        player.CombatStyleLoadouts[CombatStyleGroup.Magic] = new CombatStyleLoadout { SpellId = "wind_strike", PrayerIds = { "focus" } };
        player.Companions["fishing"] = new CompanionProgress { Level = 3, Experience = 250 };
        player.SkillSpeedBoosts.Add(new SkillSpeedBoost { SkillId = "mining", Bonus = 0.1 });
        player.CombatStats.Modifiers.Add(new StatModifier { SourceId = "attack_potion", Stat = StatType.AttackPower, Value = 3 });

        string json = JsonSerializer.Serialize(player);
        var loaded = JsonSerializer.Deserialize<Player>(json)!;

        // Any serialized value that is lost or changed on load would make the two strings differ,
        // so this one check covers all the state set above.
        Assert.Equal(json, JsonSerializer.Serialize(loaded));
        Assert.Equal(player.Id, loaded.Id);
        // The spot checks read dictionaries keyed by enums and the nested loadout list, which must
        // come back under the same keys.
        Assert.Equal("bronze_sword", loaded.Equipment.Slots[EquipmentSlot.Weapon]);
        Assert.Equal("wind_strike", loaded.CombatStyleLoadouts[CombatStyleGroup.Magic].SpellId);
        // The boost list must not gain or lose entries when it is loaded again.
        Assert.Single(loaded.SkillSpeedBoosts);
    }
}
