namespace GarmeFen.Core.Resources.History.Checkpoints
{
    /// <summary>
    /// The id of a checkpoint (the Checkpoint table's int key), typed so it isn't mixed up with
    /// other ints.
    /// </summary>
    public record CheckpointId(int Value);
}
