/*
 * Rebuilds the published OData model role mappings as a set of child jobs. CreateChildrenAsync
 * creates one mapping repository on the warehouse command executor and schedules a job that
 * removes all existing mappings. It then loads the model security asynchronously and builds one
 * PublishODataModelRoleJob per role, all sharing that repository. BootstrappedChildren lists the
 * clear job ahead of the role jobs.
 */
using Serilog;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Security;
using ObmeDor.Core.Security.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public class PublishODataModelRolesJob : AsyncBootstrappingJob
{
	private readonly IODataModelSecurityFactory modelSecurityFactory;
	private readonly IODataModelRoleMappingRepositoryFactory oDataModelRoleMappingRepositoryFactory;
	private readonly IWarehouseOperationContext warehouseOperationContext;
	/// <summary>
	/// Stays None until CreateChildrenAsync assigns it.
	/// </summary>
	private Maybe<IJob> _clearRoleMappingsJob = Maybe.None<IJob>();

	public PublishODataModelRolesJob(IODataModelSecurityFactory modelSecurityFactory,
		IODataModelRoleMappingRepositoryFactory oDataModelRoleMappingRepositoryFactory, IWarehouseOperationContext warehouseOperationContext)
	{
		this.modelSecurityFactory = modelSecurityFactory;
		this.oDataModelRoleMappingRepositoryFactory = oDataModelRoleMappingRepositoryFactory;
		this.warehouseOperationContext = warehouseOperationContext;

		// Starts empty, so reading PublishModelRoleJobs or BootstrappedChildren before
		// CreateChildrenAsync gives an empty sequence rather than null.
		PublishModelRoleJobs = [];
	}

	public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

	protected override async Task CreateChildrenAsync(ILogger logger, CancellationToken cancellationToken)
	{
		var oDataModelRoleMappingRepository = oDataModelRoleMappingRepositoryFactory.Create(warehouseOperationContext.CommandExecutor);
		
		// Remove the role mappings, all will be re-created by this operation
		_clearRoleMappingsJob = new ClearRoleMappingsJob(oDataModelRoleMappingRepository);

		var modelSecurity = await modelSecurityFactory.CreateSecurity(cancellationToken).ConfigureAwait(false);

		// ToArray materializes the jobs once, so every enumeration returns the same instances and
		// their Exception can be inspected after they run. A model with no roles leaves only the
		// clear job.
		PublishModelRoleJobs = modelSecurity.Roles
			.Select(r => new PublishODataModelRoleJob(r, oDataModelRoleMappingRepository)).ToArray();
	}

	protected override IEnumerable<IJob> BootstrappedChildren => _clearRoleMappingsJob.Concat(PublishModelRoleJobs);

	public IEnumerable<PublishODataModelRoleJob> PublishModelRoleJobs { get; private set; }

	private class ClearRoleMappingsJob : Job
	{
		private readonly IODataModelRoleMappingRepository roleMappingRepository;

		public ClearRoleMappingsJob(IODataModelRoleMappingRepository roleMappingRepository)
		{
			this.roleMappingRepository = roleMappingRepository;
		}

		public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

		protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
		{
			// No catch here, so a repository failure is not recorded on this job and propagates
			// from PerformAction.
			roleMappingRepository.RemoveAll();
		}
	}
}
