/*
 * Five materialization modes numbered by position, with Auto at 0 as the default.
 */
namespace ObmeDor.SerializationModel
{
    public enum SPipelineMaterializationMode
    {
        Auto,
        View,
        Table,
        OptimizedForReporting,
        TrackChanges
    }
}
