/*
 * Groups the import folder, resources, module list, names provider, optional metadata and
 * user-access flag into one record, with a derived id for the primary data source.
 */
using Pelvazo.Collections;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Controllers.SolutionUpgrade;

public record SolutionUpgradeImportContext(
    GarmeFen.Core.Resources.Folder ImportFolder,
    Resources.MicrosoftModelServerResource ModelServerResource,
    Resources.SolutionResource Solution,
    IModulesToDeploy ModulesToDeploy,
    ISolutionNamesProvider NamesProvider,
    Maybe<Resources.SolutionMetadata> SolutionMetadata,
    bool ShouldEnableAllUserAccess)
{
    /// <summary>
    /// Rebuilt on every read from Solution.PrimaryDataSource.PackageId, so it follows the record's
    /// Solution instead of being stored.
    /// </summary>
    public DataSourcePackageId PrimaryDataSourcePackageId =>
        new(Solution.PrimaryDataSource.PackageId);
}
