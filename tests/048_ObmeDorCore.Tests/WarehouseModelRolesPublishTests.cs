/*
 * Builds a PublishJob through ModellerContainer and runs only its PublishModelRolesJob against a
 * Moq warehouse command executor. The executor's table queries return, in order, the published
 * roles table with the old role row twice and then an empty table. CreateOrUpdateUser echoes the
 * user name back as a SqlUserName. After the run, the test checks several calls. The old role and
 * its user are dropped, and the Sales role is created with one select permission on the Sales
 * reporting table. The SQL user is added as its member, and the published roles table receives two
 * writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GarmeFen.Core.Settings.New;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Security;
using ObmeDor.Core.Security.Warehouse;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using Serilog.Core;
using Xunit;

namespace ObmeDor.Core.Tests;

/// <summary>
/// The publish job's model roles, as the container builds them with its roles manager, drop the published role
/// the model no longer has and publish the current one: a warehouse role with select on the reporting tables of the
/// pipelines in its schema, its SQL user as member, recorded in the published roles table.
/// </summary>
[Collection(nameof(WithoutSchemaBinding))]
public class WarehouseModelRolesPublishTests : WithoutSchemaBinding
{
    [Fact]
    public void The_old_role_is_dropped_and_the_model_role_is_published_with_its_tables_and_sql_user()
    {
        var oldRoleId = Guid.NewGuid();
        // Marked for reporting and owning the Sales reporting table, which becomes the role's
        // single select permission.
        var pipeline = Mock.Of<IPipeline>(p => p.ForReporting == new ForReporting(true) && p.WarehouseTableId == new ForReportingTableId("Sales"));
        // The same schema object links the role's permissions to the resolver setup below, which
        // maps it to this pipeline.
        var schema = Mock.Of<IModelRoleSchemaPermissions>();
        // Enabled, with CreateSqlUser set, so publishing is expected to create sales_reader and
        // add it to the role.
        var role = Mock.Of<IModelRole>(r => r.Id == Guid.NewGuid() && r.Name == "Sales" && r.IsEnabled
            && r.WarehouseOptions == Mock.Of<IModelRoleWarehouseOptions>(o => o.CreateSqlUser && o.SqlUser == Mock.Of<IModelRoleSqlUser>(u => u.UserName == "sales_reader" && u.Password == "pw"))
            && r.Permissions == Mock.Of<IModelRoleModelPermissions>(p => p.SchemaPermissions == schema));
        var model = Mock.Of<IReadOnlyModel>(m => m.AllPipelines == new[] { pipeline } && m.StructureScripts == new ObmeDor.Core.DomainModel.Processing.Scripts.IStructureScript[0]
                                                 && m.ODataEnabled == new EnableOData(false) && m.OptimizeForWarehouseReporting == new OptimizeForWarehouse(false));

        // Every published-roles column is a string, so the old role's Guid is stored as text.
        var published = new DataTableSchema(new[] { "RoleId", "RoleName", "SqlUserName" }.Select(n => new DataRowColumn(n, SqlStringDataType.Default)));
        var oldRow = new DataTable(published, new[] { new DataRow(new object[] { oldRoleId.ToString(), "PelvazoRole_Old", "old_reader" }) });
        var executor = new Mock<IWarehouseCommandExecutor>();
        // Published roles: the drop job lists them, the manager reads the old one to drop it, then finds the new role unpublished.
        executor.SetupSequence(e => e.ExecuteTableQuery(It.IsAny<IQuerySql>(), It.IsAny<CancellationToken>()))
            .Returns(oldRow).Returns(oldRow).Returns(new DataTable(published, new IDataRow[0]));
        executor.Setup(e => e.CreateOrUpdateUser(It.IsAny<IUser>(), It.IsAny<CancellationToken>()))
            .Returns<IUser, CancellationToken>((u, _) => new SqlUserName(u.UserName));

        var builder = ModellerContainer.Builder();
        builder.RegisterInstance(model);
        builder.RegisterInstance(new ProcessOptions(true, false, true, false, false, true, true, false, false, false, ProcessDataLoadType.Default, 4, 4,
            [], true, [], true, [], true, [], true, false, false));
        builder.RegisterInstance(Mock.Of<IWarehouseOperationContext>());
        builder.RegisterInstance(Mock.Of<IParallelStructureScriptsJobFactory>());
        var logging = new Mock<IActivityLoggingJobFactory>();
        // Returns the publish job it is given, unchanged.
        logging.Setup(f => f.CreatePublishModelJob(It.IsAny<IPublishJob>())).Returns<IPublishJob>(j => j);
        builder.RegisterInstance(logging.Object);
        // Every system setting reads as the string 2.
        builder.RegisterInstance(Mock.Of<ISystemSettingsStore>(s => s.GetSetting(It.IsAny<ISetting>()) == "2"));
        builder.RegisterInstance(Mock.Of<IModelRolesProvider>(p => p.ModelRoles() == new[] { role }));
        builder.RegisterInstance(Mock.Of<IModelRoleSchemaPipelinesResolver>(r => r.PipelinesInSchema(schema) == new[] { pipeline }));
        builder.RegisterInstance(Mock.Of<IWarehouseConnectionProvider>(p => p.CreateCommandExecutor() == executor.Object));
        builder.RegisterInstance(Mock.Of<IODataModelSecurityFactory>());
        builder.RegisterInstance(Mock.Of<IPublishODataSchemaJobFactory>());
        builder.RegisterInstance(Mock.Of<IHasProcessTimestamp>());
        builder.RegisterInstance(Mock.Of<IPipelineWorker>());
        builder.RegisterInstance(Mock.Of<ObmeDor.Core.DomainModel.Pipelines.Loaders.ILoaderDataSupplierIdsProvider>());

        // The cast exposes PublishModelRolesJob on the concrete job; only that sub-job is run.
        var job = ((PublishJob)builder.Build().Resolve<IPublishJobFactory>().CreateJob()).PublishModelRolesJob;
        // Wait blocks on the async run, and a failure surfaces as an AggregateException.
        job.RunAsync(Logger.None, CancellationToken.None).Wait();

        Assert.Equal(JobResult.Success, job.Result);
        // The role and user names to drop are the ones read from the old row.
        executor.Verify(e => e.DropRole("PelvazoRole_Old", It.IsAny<CancellationToken>()));
        executor.Verify(e => e.DropUser("old_reader", It.IsAny<CancellationToken>()));
        // The permissions must be exactly one TableSelectPermission on Sales: Cast throws on
        // another type, and Single fails on any other count.
        executor.Verify(e => e.CreateOrUpdateRole("PelvazoRole_Sales",
            It.Is<IEnumerable<IRolePermission>>(ps => ps.Cast<TableSelectPermission>().Single().TableId.Equals(new ForReportingTableId("Sales"))), It.IsAny<CancellationToken>()));
        executor.Verify(e => e.AddRoleMember("PelvazoRole_Sales", new SqlUserName("sales_reader"), It.IsAny<CancellationToken>()));
        // The old role's row is removed (one delete) and the new one written (delete + insert).
        executor.Verify(e => e.ExecuteNonQuery(It.IsAny<IReadOnlyList<IModifySql>>(), It.IsAny<CancellationToken>()), Times.Exactly(2));
    }
}
