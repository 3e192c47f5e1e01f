/*
 * Removes the warehouse information from the published model resource and saves the resource
 * again. It declares Continue as its error behaviour.
 */
using Serilog;

using System.Threading;

using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Resources;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Persistence;

namespace ObmeDor.UI.Jobs
{
	public class ClearWarehouseInfoJob : Job
	{
		private readonly IResourceRepository _resourceRepository;
		private readonly IPublishedModelResourceProvider _publishedModelResourceProvider;

		public ClearWarehouseInfoJob(IResourceRepository resourceRepository, IPublishedModelResourceProvider publishedModelResourceProvider)
		{
			_resourceRepository = resourceRepository;
			_publishedModelResourceProvider = publishedModelResourceProvider;
		}

		/// <summary>
		/// Continue is the value the job framework reads to decide how a failure here affects the
		/// jobs around it.
		/// </summary>
		public override JobErrorBehavior ErrorBehavior { get { return JobErrorBehavior.Continue; } }

		/// <summary>
		/// The clear-and-save runs in the Do callback on the provider's result wrapped by Maybe, so
		/// the missing-resource case is left to that wrapper.
		/// </summary>
		protected override void PerformAction(ILogger logger, CancellationToken cancellationToken) =>
			_publishedModelResourceProvider.GetPublishedModelResource().Maybe().Do(publishedModelResource =>
			{
				publishedModelResource.WarehouseInfo = null;
				// Without this save the cleared field would stay only on the in-memory resource.
				_resourceRepository.SystemSave(publishedModelResource);
			});
	}
}
