/*
 * Copies the name and time zone from a solution model onto a newly imported model, points that
 * model at the import context's model server, and uses the data source's own name as the primary
 * data source name.
 */
#nullable enable
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.SolutionUpgrade;

[SingleInstance(As = new[] { typeof(ISolutionImportResourceConfigurator) })]
public class SolutionTestImportResourceConfigurator : ISolutionImportResourceConfigurator
{
  /// <inheritdoc />
  public void ConfigureNewModel
    ( SolutionUpgradeImportContext solutionUpgradeContext
    , ModelResource                modelResource
    , ModelResource                solutionModelResource
    )
  {
    modelResource.Name = solutionModelResource.Name;
    modelResource.Data.Name = solutionModelResource.Data.Name;
    modelResource.Data.TimeZoneId = solutionModelResource.Data.TimeZoneId;
    // The reference is built only from the Id of the context's model server resource.
    modelResource.ModelServerResourceReference =
      new ResourceReference<ModellerResource<IModelServer>>(solutionUpgradeContext.ModelServerResource.Id);
  }

  /// <inheritdoc />
  public LocalizableString? PrimaryDataSourceName(DataSourceResource solutionDataSource)
  {
    return solutionDataSource.Name;
  }
}
