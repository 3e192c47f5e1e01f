/*
 * Outcome of deploying to a cube; Success is zero and the default.
 */
namespace GarmeFen.Resources.Query.Deployment
{
    public enum DeployToCubeStatus
    {
        Success,
        ScriptWriteFailure,
        SomeResourcesSkippedDueToError
    }
}
