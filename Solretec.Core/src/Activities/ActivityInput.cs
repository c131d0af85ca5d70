namespace Solretec.Core.Activities
{
    /// <summary>
    /// Represents a material or resource required to perform an activity.
    /// </summary>
    /// <param name="ItemId">Unique identifier of the required item.</param>
    /// <param name="Amount">Quantity of the item required.</param>
    public record ActivityInput(
        string ItemId,
        int Amount
    );
}
