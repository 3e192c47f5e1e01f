/*
 * Wraps a RefreshEvaluationResult in a record and offers three static shortcuts, one per named
 * result value.
 */
namespace GarmeFen.Portal.Controllers
{
    public record RefreshEvaluation(RefreshEvaluationResult Evaluation)
    {
        /// <summary>
        /// Each read builds a new instance, so compare with == or Equals, which records base on
        /// Evaluation, not reference identity.
        /// </summary>
        public static RefreshEvaluation Supported
            => new RefreshEvaluation(RefreshEvaluationResult.Supported);

        public static RefreshEvaluation UnsupportedPipelines
            => new RefreshEvaluation(RefreshEvaluationResult.UnsupportedPipelines);

        public static RefreshEvaluation UnsupportedConfiguration
            => new RefreshEvaluation(RefreshEvaluationResult.UnsupportedConfiguration);
    }
}
