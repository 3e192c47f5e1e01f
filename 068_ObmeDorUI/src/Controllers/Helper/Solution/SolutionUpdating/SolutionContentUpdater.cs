using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution.SolutionUpdating
{
	/// <summary>
	/// Stores the development folder's content in the solution (ISolutionContentUpdater, written from its caller
	/// ValidatingSolutionContentUpdater and its readers): the model with its descendants as ModelContent and its data
	/// sources as the solution's data source summaries (only when a model is given), the analytics resources with their
	/// descendants as AnalyticsContent, each the base64 export SolutionResourcesProvider reads back; then who updated it
	/// and when. The solution is the resource of the view it is edited in, saved with it (as SolutionController's icon).
	/// </summary>
	public class SolutionContentUpdater : ISolutionContentUpdater
	{
		private readonly SolutionResource solution;
		private readonly ISolutionResourceExporter resourceExporter;
		private readonly ISolutionDataSourceUpdater dataSourceUpdater;
		private readonly IInsecureResourceService insecureResourceService;
		private readonly NodaTime.IClock clock;

		public SolutionContentUpdater(SolutionResource solution, ISolutionResourceExporter resourceExporter, ISolutionDataSourceUpdater dataSourceUpdater,
			IInsecureResourceService insecureResourceService, NodaTime.IClock clock)
		{
			this.solution = solution;
			this.resourceExporter = resourceExporter;
			this.dataSourceUpdater = dataSourceUpdater;
			this.insecureResourceService = insecureResourceService;
			this.clock = clock;
		}

		public Task UpdateSolution(ModelResource? modelResource, IEnumerable<Resource> analyticsResources, CancellationToken cancellationToken)
		{
			if (modelResource != null)
			{
				solution.ModelContent = resourceExporter.ExportResources(new WithDescendantsPreparedResourceSet(new Resource[] { modelResource }));
				dataSourceUpdater.UpdateDataSources(solution,
					insecureResourceService.SearchDescendantResourceProperties(modelResource.Id, new CachedResourceTypeFilter<DataSourceResource>()));
			}
			solution.AnalyticsContent = resourceExporter.ExportResources(new WithDescendantsPreparedResourceSet(analyticsResources.ToList()));
			solution.UpdateTime = clock.GetCurrentInstant().ToDateTimeUtc();
			solution.UpdatedBy = User.CurrentUser;
			return Task.CompletedTask;
		}
	}
}
