/*
 * Immutable snapshot of one quest objective's progress toward its required count.
 */
using Solretec.Core.Content.Models;

namespace Solretec.Core.Services;

/// <summary>
/// IsMet is stored as passed in, not computed from Current and Required.
/// </summary>
public sealed record QuestObjectiveStatus(
    string ObjectiveId,
    QuestObjectiveType Type,
    string TargetId,
    int Required,
    int Current,
    bool IsMet);
