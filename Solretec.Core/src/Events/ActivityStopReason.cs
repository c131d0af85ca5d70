namespace Solretec.Core.Events;

/// <summary>
/// Why an activity stopped.
/// </summary>
public enum ActivityStopReason
{
    FireOut,
    OutOfMaterials,
    InventoryFull,
    LevelTooLow
}
