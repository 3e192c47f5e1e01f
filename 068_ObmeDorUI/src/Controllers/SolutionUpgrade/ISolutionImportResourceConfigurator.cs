/*
 * Configures a newly imported model from its solution counterpart within an upgrade context, and
 * derives a localizable name for a solution's primary data source.
 */
using GarmeFen.Core.Localization;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public interface ISolutionImportResourceConfigurator
    {
        void ConfigureNewModel(SolutionUpgradeImportContext solutionUpgradeContext, ModelResource modelResource, ModelResource solutionModelResource);

        LocalizableString PrimaryDataSourceName(DataSourceResource solutionDataSource);
    }
}
