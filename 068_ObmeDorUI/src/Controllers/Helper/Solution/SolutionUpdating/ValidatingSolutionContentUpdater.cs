/*
 * Checks that a solution's development folder holds exactly one model whose data sources exist and
 * are all online. It then refreshes the model's domain references and passes the model and the
 * folder's other exportable resources to a content updater. The checks run in a fixed order, so
 * the first failure is the result reported, and each returns before any update. The solution it
 * acts on is fixed at construction.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Helper;
using Pelvazo.Serialization;
using Pelvazo.Text;


namespace ObmeDor.UI.Controllers.Helper.Solution.SolutionUpdating
{
	public class ValidatingSolutionContentUpdater : IValidatingSolutionContentUpdater
	{
		private SolutionResource solution;
		private IUserResourceService resourceService;
		private IInsecureResourceService insecureResourceService;
		private ISolutionContentUpdater solutionContentUpdater;
		private IDomainReferenceRefresher referenceRefresher;
		private IResourceTypeInfoManager resourceTypeInfoManager;


		public ValidatingSolutionContentUpdater
			(SolutionResource solution,
			 IUserResourceService resourceService,
			 IInsecureResourceService insecureResourceService,
			 ISolutionContentUpdater solutionContentUpdater,
			 IDomainReferenceRefresher referenceRefresher,
			 IResourceTypeInfoManager resourceTypeInfoManager)
		{
			this.solution = solution;
			this.resourceService = resourceService;
			this.insecureResourceService = insecureResourceService;
			this.solutionContentUpdater = solutionContentUpdater;
			this.referenceRefresher = referenceRefresher;
			this.resourceTypeInfoManager = resourceTypeInfoManager;
		}


		public async Task<UpdateSolutionResult> UpdateSolution(CancellationToken cancellationToken)
		{
			if (solution.DevelopmentFolderResourceReference.ResourceExists == false)
				return UpdateSolutionResult.DevelopmentFolderDoesNotExist;

			if (solution.SolutionNameForLicensing.IsNullOrEmpty())
				return UpdateSolutionResult.SolutionNameIsEmpty;

			var developmentFolderChildResources = resourceService
				.SearchChildResources(solution.DevelopmentFolderResourceReference.Id)
				.ToList();

			var modelResources = developmentFolderChildResources
				.OfType<ModelResource>()
				.ToList();

			// Counting before Single keeps Single from throwing: two or more models give
			// MultipleModelResources, and none gives NoModelResource.
			if (modelResources.Count > 1)
				return UpdateSolutionResult.MultipleModelResources;

			if (modelResources.None())
				return UpdateSolutionResult.NoModelResource;

			var modelResource = modelResources.Single();

			// Data sources are searched among all descendants of the model, not only its direct
			// children, through the insecure service rather than the user one.
			var dataSources = insecureResourceService
				.SearchDescendantResourceProperties(modelResource.Id, new CachedResourceTypeFilter<DataSourceResource>())
				.ToArray();
			
			if (dataSources.None())
				return UpdateSolutionResult.NoDataSource;
			
			if (dataSources.Any(ds => ds.ExtendedProperties.OfTypeOrDefault<DataSourceResourceProperties>().IsOffline))
				return UpdateSolutionResult.OfflineDataSource;

			// References are refreshed only after every check has passed, just before the content
			// update.
			referenceRefresher.RefreshDomainReferences(modelResource);

			// The model and the solution itself are excluded, and only resource types marked
			// exportable are kept. The query is lazy and runs when the updater enumerates it.
			var resourcesToClean = developmentFolderChildResources
				.Except(new Resource[]{modelResource, solution})
				 .Where(resource => resourceTypeInfoManager.GetTypeInfo(resource.GetType()).IsExportable);

			await solutionContentUpdater
				.UpdateSolution(modelResource, resourcesToClean, cancellationToken)
				.ConfigureAwait(false);

			return UpdateSolutionResult.Successful;
		}
	}
}
