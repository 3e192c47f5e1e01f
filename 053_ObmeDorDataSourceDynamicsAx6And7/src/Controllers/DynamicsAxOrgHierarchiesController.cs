/*
 * Exposes two actions for organisation hierarchies on the configured data source.
 * AvailableOrgHierarchies builds the list of hierarchies a user can choose from and returns it as
 * JSON. AddOrgHierarchies takes the chosen hierarchy ids with a dispatch id and passes them to the
 * background runner, which runs AddDynamicsAxOrgHierarchies.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.Models;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies;
using ObmeDor.UICore;
using ObmeDor.FinancialDimensionsUI;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.Controllers
{
    [Lock(LockType.View)]
    [ResourceController]
    public class DynamicsAxOrgHierarchiesController : Controller
    {
        private readonly IConfiguredDataSource _dataSource;
        private readonly IModellerViewScopedBackgroundRunner _addOrgHierarchiesRunner;
        private readonly IDynamicsAxOrgHierarchies _orgHierarchiesProvider;
        private readonly IDynamicsAxOrgHierarchyPipelineResolver _orgHierarchyPipelineResolver;

        public DynamicsAxOrgHierarchiesController(
            IConfiguredDataSource dataSource,
            IModellerViewScopedBackgroundRunner addOrgHierarchiesRunner,
            IDynamicsAxOrgHierarchies orgHierarchiesProvider,
            IDynamicsAxOrgHierarchyPipelineResolver orgHierarchyPipelineResolver)
        {
            _dataSource = dataSource;
            _addOrgHierarchiesRunner = addOrgHierarchiesRunner;
            _orgHierarchiesProvider = orgHierarchiesProvider;
            _orgHierarchyPipelineResolver = orgHierarchyPipelineResolver;
        }

        /// <summary>
        /// A new builder is made on each request from the hierarchy provider and pipeline resolver.
        /// Its task is wrapped as a JSON result, and CancellationToken.None means an aborted
        /// request does not stop the build.
        /// </summary>
        public Task<JsonNetResult<IReadOnlyList<DimensionViewModel>>> AvailableOrgHierarchies()
        {
            var viewModelBuilder = new OrgHierarchyViewModelBuilder(_orgHierarchiesProvider, _orgHierarchyPipelineResolver);
            return JsonNetResult.Create(viewModelBuilder.Build(_dataSource, CancellationToken.None));
        }

        /// <summary>
        /// Returns no result. Progress for the job is tied to dispatchId, which the config carries
        /// through to the add-dimensions runner.
        /// </summary>
        public void AddOrgHierarchies(IEnumerable<long> selection, string dispatchId)
        {
            _addOrgHierarchiesRunner.Run<AddDynamicsAxOrgHierarchies, AddDynamicsAxOrgHierarchiesConfig>(
                new AddDynamicsAxOrgHierarchiesConfig(selection, dispatchId));
        }
    }
}
