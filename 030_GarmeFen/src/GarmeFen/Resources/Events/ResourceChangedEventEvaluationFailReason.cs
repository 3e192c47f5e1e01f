/*
 * Fail reasons for resource-changed event evaluation; None is zero and the default.
 */
namespace GarmeFen.Resources.Events
{
    public enum ResourceChangedEventEvaluationFailReason
    {
        None,
        NoLastFiredTime,
        NoResourcesHaveChanged
    }
}
