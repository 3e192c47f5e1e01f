/*
 * Failure causes for a resource, with Unknown as the zero default.
 */
namespace GarmeFen.Core.Resources
{
    public enum FailureReason
    {
        Unknown,
        ResourceFromFuture,
        ResourceFromPast
    }
}
