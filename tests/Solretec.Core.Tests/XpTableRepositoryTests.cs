/*
 * Checks the experience table: it starts at zero and rises at every level up to MaxLevel, and a
 * huge grant caps the skill at MaxLevel.
 */
using Solretec.Core.PlayerModel;
using Solretec.Core.Services;

namespace Solretec.Core.Tests;

public class XpTableRepositoryTests
{
    [Fact]
    public void StartsAtZeroAndRisesEveryLevel()
    {
        var table = new XpTableRepository();

        Assert.Equal(0, table.GetRequiredXp("mining", 1));
        for (int level = 2; level <= XpTableRepository.MaxLevel; level++)
            Assert.True(table.GetRequiredXp("mining", level) > table.GetRequiredXp("mining", level - 1));
    }

    [Fact]
    public void HugeGrantStopsAtTopLevel()
    {
        var player = new Player();

        // A grant of half of long.MaxValue is far beyond any table entry, so the level must stop
        // at MaxLevel.
        new SkillService(new XpTableRepository()).AddExperience(player, "mining", long.MaxValue / 2, DateTime.UtcNow);

        Assert.Equal(XpTableRepository.MaxLevel, player.Skills.All["mining"].Level);
    }
}
