namespace GarmeFen.Core.BackgroundTasks
{
    /// <summary>
    /// What a failed background task records about why it failed (one record per kind of failure,
    /// e.g. the modeller's pipeline, data source and gateway failures); the failure reason providers
    /// turn it into the message shown to the user.
    /// </summary>
    public interface ITaskFailureContext
    {
    }
}
