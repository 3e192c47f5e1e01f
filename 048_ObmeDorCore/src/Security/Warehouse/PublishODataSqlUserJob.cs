/*
 * Works on the command executor of the shared warehouse operation context, which this job uses but
 * does not dispose. It creates or updates a SQL user from the model's OData credentials and
 * empties the OData role if that role already exists. It then creates or updates the role with the
 * reporting-schema select permission and adds the user back to it. A WarehouseException skips the
 * remaining steps, is logged and is stored in Exception for IsInError.
 */
using System.Collections.Generic;
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.Security.Warehouse;

/// <summary>
/// Creates or updates the model's OData SQL user and makes it the member of the OData role
/// (the counterpart of RestrictODataSqlUserJob); a warehouse failure is kept on the job.
/// </summary>
public class PublishODataSqlUserJob : Job
{
    private readonly IWarehouseOperationContext _warehouseOperationContext;
    private readonly IReadOnlyModel _model;

    public PublishODataSqlUserJob(IWarehouseOperationContext warehouseOperationContext, IReadOnlyModel model)
    {
        _warehouseOperationContext = warehouseOperationContext;
        _model = model;
    }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
    {
        try
        {
            var executor = _warehouseOperationContext.CommandExecutor;
            var credentials = _model.ODataUserCredentials;
            var user = executor.CreateOrUpdateUser(new SqlUser(credentials.Username, credentials.Password), cancellationToken);
            // Old members are removed only when the role already exists; the user is added back
            // below.
            if (executor.RoleExists(ODataRole.Name, cancellationToken))
            {
                executor.DropRoleMembers(ODataRole.Name, cancellationToken);
            }

            executor.CreateOrUpdateRole(ODataRole.Name, new List<IRolePermission> { new ForReportingSchemaSelectPermission() }, cancellationToken);
            user.Do(u => executor.AddRoleMember(ODataRole.Name, u, cancellationToken), null);
        }
        catch (WarehouseException ex)
        {
            logger.Warning(ex, "Failed to publish odata user");
            // Steps before the failure, such as the user update, are not undone here.
            Exception = ex;
        }
    }

    public WarehouseException Exception { get; private set; }

    protected override bool IsInError => Exception != null;
}
