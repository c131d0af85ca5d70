namespace Solretec.Core.Activities
{
    /// <summary>
    /// Represents a possible reward from an activity.
    /// </summary>
    /// <param name="ItemId">Unique identifier of the produced item.</param>
    /// <param name="MinAmount">Minimum quantity gained if the output occurs.</param>
    /// <param name="MaxAmount">Maximum quantity gained if the output occurs.</param>
    /// <param name="Chance">
    /// Probability of receiving this output (0.0-1.0).
    /// </param>
    public record ActivityOutput
    (
        string ItemId,
        int MinAmount,
        int MaxAmount,
        double Chance
    );
}
