/*
 * Lists a data source's org hierarchies that already have a pipeline. It fetches all hierarchies
 * from the injected source and keeps those whose code the pipeline resolver reports as created for
 * the same data source.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
	public class DynamicsAxExistingOrgHierarchiesProvider : IDynamicsAxExistingOrgHierarchiesProvider, IDynamicsAxAppliedOrgHierarchiesProvider
	{
		public DynamicsAxExistingOrgHierarchiesProvider(IDynamicsAxOrgHierarchies orgHierarchiesProvider, IDynamicsAxOrgHierarchyPipelineResolver pipelineResolver)
		{
			_orgHierarchiesProvider = orgHierarchiesProvider;
			_pipelineResolver = pipelineResolver;
		}

		public async Task<IEnumerable<DynamicsAxOrgHierarchy>> GetSelectedOrgHierarchies(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
		{
			// The filter is deferred, so IsPipelineCreated runs once per hierarchy each time the
			// result is enumerated, not when this method returns.
			return (await _orgHierarchiesProvider.GetOrgHierarchies(dataSource, cancellationToken).ConfigureAwait(false))
				.Where(h => _pipelineResolver.IsPipelineCreated(h.Code, dataSource));
		}

		private IDynamicsAxOrgHierarchies _orgHierarchiesProvider;
		private IDynamicsAxOrgHierarchyPipelineResolver _pipelineResolver;
	}
}
