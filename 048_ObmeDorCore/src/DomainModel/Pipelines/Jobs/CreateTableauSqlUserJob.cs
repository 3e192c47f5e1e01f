/*
 * Sets up the warehouse SQL login and role that Tableau reads through, using the reader
 * credentials held on the model. One command executor is used for every step. The user is created
 * or updated first. Then any existing members of the reader role are dropped, and the role is
 * created or updated with its three permissions. Finally the user is added back as the role's
 * member, so both the user and the role must exist by then. The elapsed time is logged at debug
 * level.
 */
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Tableau;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

[InstancePerDependency]
public class CreateTableauSqlUserJob : Job
{
    private readonly IWarehouseConnectionProvider warehouseConnectionProvider;
    readonly IReadOnlyModel model;

    public CreateTableauSqlUserJob(IWarehouseConnectionProvider warehouseConnectionProvider, IReadOnlyModel model)
    {
        this.warehouseConnectionProvider = warehouseConnectionProvider;
        this.model = model;
    }

    /// <summary>
    /// Any exception from PerformAction is handled with the Fail behaviour, so this step is not
    /// skipped on error.
    /// </summary>
    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
    const string RoleName = "TableauReader";

    protected override void PerformAction(ILogger logger, System.Threading.CancellationToken cancellationToken)
    {
        var username = model.TableauReaderCredentials.Username;
        var password = model.TableauReaderCredentials.Password;

        using (var executor = this.warehouseConnectionProvider.CreateCommandExecutor())
        {
            var stopwatch = System.Diagnostics.Stopwatch.StartNew();

            logger.Debug("Creating Tableau user");
            // The result is a Maybe: the role membership at the end is added only from the user
            // name returned here.
            Maybe<SqlUserName> createOrUpdateUser = executor.CreateOrUpdateUser(new SqlUser(username, password), cancellationToken);

            // Dropping all members of an existing role before updating it means that, once the
            // user is added below, no earlier members stay in the role.
            if (executor.RoleExists(RoleName, cancellationToken))
            {
                executor.DropRoleMembers(RoleName, cancellationToken);
            }

            executor.CreateOrUpdateRole(RoleName, new System.Collections.Generic.List<IRolePermission>
                        {
                            new ForReportingSchemaSelectPermission(),
                            new ExecuteDboPermission(),
                            new ExecuteWarehousePermission()
                        }, cancellationToken);

            // The first delegate adds the returned user name to the role. The second argument is
            // null, so no alternative action is given.
            createOrUpdateUser.Do(user => executor.AddRoleMember(RoleName, user, cancellationToken), null);
            logger.Debug("Created Tableau user in {ElapsedTime}", stopwatch.Elapsed);
        }
    }
}
