/*
 * Reasons an on-demand refresh failed; the values are explicit and None is 0.
 */
namespace Pelvazo.Query.ModelLinking
{
    public enum OnDemandRefreshResultFailure
    {
        None = 0,
        MissingModel = 1,
        Unpublished = 2,
        EvaluationOutOfDate = 3,
        ModelAlreadyProcessing = 4
    }
}
