/*
 * Decides whether the model wizard should deploy analytics. When it should, it builds a
 * DeployAnalyticsJob around the analytics deployer and the thread web context. In every other case
 * it returns null.
 */
using GarmeFen.Licensing;
using Pelvazo.Collections;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.Controllers.Helper.Solution;

public class DeployAnalyticsJobFactory(
    IModelAnalyticsDeployer modelAnalyticsDeployer,
    IModelWizardResource modelWizardResource,
    ILicensedFeaturesProvider staticLicensedFeaturesProvider,
    IThreadWebContext context,
    IWarehouseOnlyModelResourceJudge warehouseOnlyModelJudge)
    : IDeployAnalyticsJobFactory
{
    public Maybe<DeployAnalyticsJob> CreateDeployAnalyticsJob()
    {
        if (modelWizardResource.DeployAnalytics &&
            staticLicensedFeaturesProvider.IsLicensed("Feature.Reporting"))
        {
            // A missing solution counts as disabled, because Or(true) supplies true. A solution
            // with null AnalyticsContent is disabled too.
            var disableAnalytics = modelWizardResource.Solution
                .Select(s => s.AnalyticsContent == null).Or(true);

            // A job is built only when all four gates pass: the DeployAnalytics flag, the
            // Feature.Reporting license, analytics content being present, and a model that is not
            // warehouse-only.
            if (!disableAnalytics &&
                !warehouseOnlyModelJudge.IsWarehouseOnly(modelWizardResource.ModelResource))
            {
                return new DeployAnalyticsJob(modelAnalyticsDeployer, context);
            }
        }

        return null;
    }
}
