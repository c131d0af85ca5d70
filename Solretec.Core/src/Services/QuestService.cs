using Solretec.Core.Content.Models;
using Solretec.Core.Events;
using Solretec.Core.PlayerModel;

namespace Solretec.Core.Services;

/// <summary>
/// Určuje dostupnost questů a stav jednotlivých cílů (objectives), spotřebuje cíle při startu,
/// zaznamenává zabití nepřátel a předává odměnu. Odměnu vyplácí přes <see cref="InventoryService"/>,
/// <see cref="WalletService"/> a <see cref="SkillService"/>.
/// </summary>
public sealed class QuestService
{
    private readonly IQuestDefinitionRepository _definitions;
    private readonly InventoryService _inventory;
    private readonly WalletService _wallet;
    private readonly SkillService _skills;

    public QuestService(IQuestDefinitionRepository definitions, InventoryService inventory,
        WalletService wallet, SkillService skills)
    {
        _definitions = definitions;
        _inventory = inventory;
        _wallet = wallet;
        _skills = skills;
    }

    /// <summary>Prerekvizity questu <paramref name="questId"/>, které ještě nejsou TurnedIn.
    /// Prázdný seznam znamená, že prerekvizity jsou splněny.</summary>
    public IReadOnlyList<string> GetMissingPrerequisiteQuestIds(Player player, string questId)
    {
        QuestDef? def = _definitions.GetById(questId);
        // An unknown quest, or one with no required list, reports nothing missing, so it counts as
        // having its prerequisites met.
        if (def?.RequiredQuestIds == null) return Array.Empty<string>();

        // A required quest with no progress entry counts as missing, as does any state other than
        // TurnedIn.
        return def.RequiredQuestIds
            .Where(id => player.Progress.Quests.GetValueOrDefault(id)?.State != QuestState.TurnedIn)
            .ToList();
    }

    /// <summary>Prerekvizity jsou splněny, když hráč všechny požadované questy odevzdal. Neříká,
    /// zda lze quest začít; nesplněné cíle (objectives) mohou start stále blokovat.</summary>
    public bool ArePrerequisitesMet(Player player, string questId)
        => GetMissingPrerequisiteQuestIds(player, questId).Count == 0;

    /// <summary>Aktuální stav každého cíle (objective) u <paramref name="questId"/>.
    /// Každý hlásí dosažený vs. požadovaný počet. Je prázdný, pokud quest nebyl nalezen v definicích.</summary>
    public IReadOnlyList<QuestObjectiveStatus> GetObjectiveStatuses(Player player, string questId)
    {
        ArgumentNullException.ThrowIfNull(player);
        QuestDef? def = _definitions.GetById(questId);
        if (def == null) return Array.Empty<QuestObjectiveStatus>();

        QuestProgress? progress = player.Progress.Quests.GetValueOrDefault(questId);
        return def.Objectives.Select(obj =>
        {
            // Kill objectives use the stored counter. The other types are read live from the
            // player and capped at RequiredCount. Because gold is capped first, the cast to int
            // always fits.
            int current = obj.Type switch
            {
                QuestObjectiveType.KillEnemy => progress?.ObjectiveCounters.GetValueOrDefault(obj.Id) ?? 0,
                QuestObjectiveType.CollectItem => Math.Min(obj.RequiredCount, GetItemCount(player, obj.TargetId)),
                QuestObjectiveType.ReachSkillLevel => Math.Min(obj.RequiredCount, GetSkillLevel(player, obj.TargetId)),
                QuestObjectiveType.HaveGold => (int)Math.Min(obj.RequiredCount, player.Wallet.Gold),
                _ => 0
            };

            return new QuestObjectiveStatus(obj.Id, obj.Type, obj.TargetId, obj.RequiredCount, current,
                IsMet: current >= obj.RequiredCount);
        }).ToList();
    }

    /// <summary>Quest lze začít, když ještě nebyl započat, prerekvizity jsou splněné a každý cíl
    /// je už uspokojen.</summary>
    public bool CanStart(Player player, string questId)
    {
        ArgumentNullException.ThrowIfNull(player);
        if (_definitions.GetById(questId) == null) return false;

        QuestProgress? progress = player.Progress.Quests.GetValueOrDefault(questId);
        // Only a quest with no entry, or one still NotStarted, can start. This also stops a
        // TurnedIn quest from being started again.
        if (progress != null && progress.State != QuestState.NotStarted) return false;
        if (!ArePrerequisitesMet(player, questId)) return false;
        // Every objective must already be met before the start. Kill counters therefore have to
        // build up while the quest is still NotStarted.
        return GetObjectiveStatuses(player, questId).All(s => s.IsMet);
    }

    /// <summary>
    /// Spustí quest — jen pokud <see cref="CanStart"/> vrátí true. Sebere předměty
    /// (<see cref="QuestObjectiveType.CollectItem"/>) a zlato (<see cref="QuestObjectiveType.HaveGold"/>)
    /// z cílů a přepne progress do stavu InProgress.
    /// </summary>
    public bool StartQuest(Player player, string questId, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(player);
        QuestDef? def = _definitions.GetById(questId);
        // CanStart is checked before anything is consumed, so a refused start takes no items or
        // gold.
        if (def == null || !CanStart(player, questId)) return false;

        // Vše splněno — spotřebuj předměty a zlato
        foreach (QuestObjectiveDef obj in def.Objectives.Where(o => o.Type == QuestObjectiveType.CollectItem))
            _inventory.RemoveItem(player, obj.TargetId, obj.RequiredCount);

        // The results of RemoveItem and SpendGold are ignored. Start relies on the CanStart check
        // just made.
        foreach (QuestObjectiveDef obj in def.Objectives.Where(o => o.Type == QuestObjectiveType.HaveGold))
            _wallet.SpendGold(player, obj.RequiredCount);

        // Založí progress — už zaznamenaná počítadla cílů zůstávají
        QuestProgress progress = GetOrCreateProgress(player, questId);
        progress.State = QuestState.InProgress;
        progress.StartedAt = now;
        return true;
    }

    /// <summary>Zaznamená zabití nepřítele <paramref name="enemyId"/> u každého dosud nezapočatého questu
    /// se splněnými prerekvizitami, který má odpovídající <see cref="QuestObjectiveType.KillEnemy"/> cíl.
    /// Počítadlo se zastaví na požadovaném počtu.</summary>
    public void RecordKill(Player player, string enemyId)
    {
        ArgumentNullException.ThrowIfNull(player);

        foreach (QuestDef def in _definitions.All)
        {
            QuestProgress? progress = player.Progress.Quests.GetValueOrDefault(def.Id);
            if (progress != null && progress.State != QuestState.NotStarted) continue;
            // Zabití se počítají jen questům, které ještě nebyly započaty.

            if (!ArePrerequisitesMet(player, def.Id)) continue;

            foreach (QuestObjectiveDef obj in def.Objectives)
            {
                if (obj.Type != QuestObjectiveType.KillEnemy || obj.TargetId != enemyId) continue;
                // A progress entry is created only when the quest has a kill objective for this
                // enemy. Unrelated kills add no entries.
                progress ??= GetOrCreateProgress(player, def.Id);
                int current = progress.ObjectiveCounters.GetValueOrDefault(obj.Id);
                // Clamped: with RequiredCount 5 and a counter of 5, another kill leaves it at 5.
                progress.ObjectiveCounters[obj.Id] = Math.Min(obj.RequiredCount, current + 1);
            }
        }
    }

    /// <summary>Vrátí true, pokud je quest ve stavu InProgress a od jeho startu uběhla alespoň
    /// jeho doba trvání.</summary>
    public bool IsReadyToTurnIn(Player player, string questId, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(player);
        QuestProgress? progress = player.Progress.Quests.GetValueOrDefault(questId);
        if (progress == null || progress.State != QuestState.InProgress) return false;

        QuestDef? def = _definitions.GetById(questId);
        if (def == null) return false;
        // With no StartedAt, elapsed is null and the lifted >= comparison yields false.
        TimeSpan? elapsed = progress.StartedAt is { } started ? now - started : null;
        return elapsed >= def.Duration;
    }

    /// <summary>Odevzdá quest, který je IsReadyToTurnIn, vyplatí odměny a přepne quest na TurnedIn.
    /// Vrací true, pokud byla odměna vyplacena, false, pokud quest ještě není připraven.</summary>
    public bool TurnInQuest(Player player, string questId, DateTime now)
    {
        ArgumentNullException.ThrowIfNull(player);
        if (!IsReadyToTurnIn(player, questId, now)) return false;

        // IsReadyToTurnIn has already returned false for a missing definition or entry, so both
        // exist here.
        QuestDef def = _definitions.GetById(questId)!;
        QuestProgress progress = player.Progress.Quests[questId];

        // The pattern skips a null reward as well as zero or negative gold.
        if (def.Reward.Gold is > 0)
        {
            _wallet.AddGold(player, def.Reward.Gold.Value);
            player.Events.Add(new GoldGainedEvent(player.Id, def.Reward.Gold.Value, "quest"));
        }

        if (def.Reward.Items != null)
            foreach ((string itemId, int amount) in def.Reward.Items)
                _inventory.AddItem(player, itemId, amount);

        if (def.Reward.SkillXp != null)
            foreach ((string skillId, long xp) in def.Reward.SkillXp)
                _skills.AddExperience(player, skillId, xp, now);

        // The state changes only after every reward has been paid out.
        progress.State = QuestState.TurnedIn;
        progress.CompletedAt = now;
        player.Events.Add(new QuestTurnedInEvent(player.Id, questId));
        return true;
    }

    private static int GetItemCount(Player player, string itemId)
        => player.Inventory.Items.FirstOrDefault(i => i.ItemId == itemId)?.Amount ?? 0;

    private static int GetSkillLevel(Player player, string skillId)
        => player.Skills.All.TryGetValue(skillId, out SkillProgress? s) ? s.Level : 1;

    private static QuestProgress GetOrCreateProgress(Player player, string questId)
    {
        if (!player.Progress.Quests.TryGetValue(questId, out QuestProgress? progress))
        {
            progress = new QuestProgress();
            player.Progress.Quests[questId] = progress;
        }
        return progress;
    }
}
