/*
 * Publishes one resolved OData model role by storing its name, members and pipeline tables through
 * the role mapping repository under a newly generated Guid. A WarehouseException from the
 * repository is logged with the role name and kept in Exception, which makes IsInError true; other
 * exceptions propagate.
 */
using Serilog;
using System;
using System.Threading;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Security;
using ObmeDor.Core.Security.Warehouse;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public class PublishODataModelRoleJob : Job
{
	private readonly IODataResolvedModelRole modelRole;
	private readonly IODataModelRoleMappingRepository oDataModelRoleMappingRepository;

	public PublishODataModelRoleJob(IODataResolvedModelRole modelRole, IODataModelRoleMappingRepository oDataModelRoleMappingRepository)
	{
		this.modelRole = modelRole;
		this.oDataModelRoleMappingRepository = oDataModelRoleMappingRepository;
	}

	public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
	public WarehouseException Exception { get; private set; }
	protected override bool IsInError => Exception != null;

	protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
	{
		try
		{
			// A fresh Guid is generated on each run, so running the same job again passes a
			// different id.
			oDataModelRoleMappingRepository.SetPublishedRole(Guid.NewGuid(), modelRole.Name, modelRole.Members,
				modelRole.PipelineTables);
		}
		catch (WarehouseException exception)
		{
			logger.Warning(exception, "Failed to publish odata model role {RoleName}", modelRole.Name);
			Exception = exception;
		}
	}
}
