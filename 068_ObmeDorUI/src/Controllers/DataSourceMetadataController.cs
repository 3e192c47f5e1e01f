/*
 * Reports metadata for the data source of the current resource and moves that data source onto a
 * newer hotfix package when one exists. Load returns null when there is no data source, while
 * UpdateToLatestHotfix throws in that case. The hotfix check compares the latest hotfix version
 * with the latest regular package version and records the hotfix only when it is strictly higher.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.JsonSerialization;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSource.DataSourceProcess;
using ObmeDor.UI.Models.DataSource;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Caching;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [TypeScriptService]
    [Lock(LockType.Read)]
    [ResourceController]
    public class DataSourceMetadataController : Controller
    {
        private readonly IDataSourceProvider dataSourceProvider;
        private readonly DataSourceMetadataViewModelBuilder dataSourceMetadataViewModelBuilder;
        private readonly IDataSourcePackageNameProvider dataSourcePackageNameProvider;
        private readonly IDataSourceHotfixVersionProvider dataSourceHotfixVersionProvider;
        private readonly IAvailableDataSourcePackages availableDataSourcePackages;

        public DataSourceMetadataController(IDataSourceProvider dataSourceProvider,
                                            DataSourceMetadataViewModelBuilder dataSourceMetadataViewModelBuilder,
                                            IDataSourcePackageNameProvider dataSourcePackageNameProvider,
                                            IDataSourceHotfixVersionProvider dataSourceHotfixVersionProvider,
                                            IAvailableDataSourcePackages availableDataSourcePackages)
        {
            this.dataSourceProvider = dataSourceProvider;
            this.dataSourceMetadataViewModelBuilder = dataSourceMetadataViewModelBuilder;
            this.dataSourcePackageNameProvider = dataSourcePackageNameProvider;
            this.dataSourceHotfixVersionProvider = dataSourceHotfixVersionProvider;
            this.availableDataSourcePackages = availableDataSourcePackages;
        }

        public async Task<JsonNetResult<DataSourceMetadataViewModel>> Load()
        {
            var dataSource = dataSourceProvider.DataSource;

            // MVC treats a null action result as an empty response, so a resource without a data
            // source gets no JSON body.
            if (dataSource == null) return null;

            var metadata = await dataSourceMetadataViewModelBuilder.Build(dataSource, CancellationToken.None);

            // Uses the TypeScript JSON settings extended with the OneOf converter, instead of
            // CreateForTypeScript, so OneOf values in the metadata are written by that converter.
            return new JsonNetResult<DataSourceMetadataViewModel>(metadata, JsonSerializer.Create(OneOfConverterSettings.WithOneOfConverter(JsonSettings.TypeScript)));
        }

        public async Task<JsonNetResult<HotfixUpgradeResult>> UpdateToLatestHotfix()
        {
            var dataSource = dataSourceProvider.DataSource ??
                             throw new System.InvalidOperationException("Could not find data source");

            var hotfixes =
                await availableDataSourcePackages.GetLatestHotfix(dataSource.PackageId, CancellationToken.None);
            // OrNull turns the optional hotfix into its Version, or into null when there is none.
            // A null ends the call with NoHotFixAvailable before the package lookup is made.
            var hotfix = hotfixes.Select(hf => hf.Version).OrNull();

            if (hotfix == null)
            {
                return new JsonNetResult<HotfixUpgradeResult>(HotfixUpgradeResult.NoHotFixAvailable);
            }

            var latestPackage =
                await dataSourcePackageNameProvider.GetLatest(dataSource.PackageId, CancellationToken.None);
            var latestVersion = latestPackage.Version;

            // Only a strictly higher hotfix is recorded. A hotfix equal to the latest package
            // version falls through to NoHigherHotfixVersion.
            if (hotfix > latestVersion)
            {
                // The compared value is itself an object with a Version member, and only that
                // inner value is stored for the package.
                dataSourceHotfixVersionProvider.AddHotfix(dataSource.PackageId, hotfix.Version);
                return new JsonNetResult<HotfixUpgradeResult>(HotfixUpgradeResult.UpgradedToHotfix);
            }

            return new JsonNetResult<HotfixUpgradeResult>(HotfixUpgradeResult.NoHigherHotfixVersion);
        }
    }
}
