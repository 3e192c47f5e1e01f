/*
 * Produces a DeployAnalyticsJob wrapped in Maybe, so no job is a possible result.
 */
using Pelvazo.Collections;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public interface IDeployAnalyticsJobFactory
    {
        Maybe<DeployAnalyticsJob> CreateDeployAnalyticsJob();
    }
}
