namespace ObmeDor.SummaryModel
{
    /// <summary>
    /// Summary of the last known state of a relationship a step refers to.
    /// </summary>
    public interface ILastKnownRelationshipStateSummary
    {
    }
}
