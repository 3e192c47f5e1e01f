/*
 * Immutable record describing the outcome of a refresh request. Its static factories set the kind
 * and fill in only the detail that belongs to that kind; the other fields stay null.
 */
using Pelvazo.Query.ModelLinking;

namespace GarmeFen.Portal.Controllers
{
    /// <summary>
    /// ResourceError is set only by InvalidResource, and FailureReason only by FailedProcessing.
    /// </summary>
    public record RefreshResponse(
        RefreshResultKind Kind,
        string ResourceError,
        RefreshFailedProcessingReason? FailureReason)
    {
        public static RefreshResponse InvalidResource(string resourceError)
        {
            return new RefreshResponse(RefreshResultKind.InvalidResource, resourceError, null);
        }

        public static RefreshResponse FailedEvaluation()
        {
            return new RefreshResponse(RefreshResultKind.FailedEvaluation, null, null);
        }

        /// <summary>
        /// Any RefreshFailedProcessingReason value is accepted and stored without checking.
        /// </summary>
        public static RefreshResponse FailedProcessing(RefreshFailedProcessingReason processFailureReason)
        {
            return new RefreshResponse(RefreshResultKind.FailedProcessing, null, processFailureReason);
        }

        public static RefreshResponse SuccessfulRefresh()
        {
            return new RefreshResponse(RefreshResultKind.SuccessfulRefresh, null, null);
        }
    }
}
