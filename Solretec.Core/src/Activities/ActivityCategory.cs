namespace Solretec.Core.Activities;

/// <summary>
/// Gathering activities yield resources; Crafting ones turn inputs into outputs.
/// </summary>
public enum ActivityCategory
{
    Gathering,
    Crafting
}
