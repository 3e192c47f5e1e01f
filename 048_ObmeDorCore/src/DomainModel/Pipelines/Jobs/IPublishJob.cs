/*
 * A publishing job that exposes its sub-jobs for warehouse cleanup, timestamp setup, pipeline
 * publishing, structure scripts before and after, model role and OData user and role handling,
 * OData schema publishing and relationship materialization. It also exposes two flags that say
 * whether OData and optimized warehouse reporting are on.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using ObmeDor.Core.Jobs;
    using Security.Warehouse;

    public interface IPublishJob : IJob
    {
        ICleanupWarehouseJob CleanupWarehouseJob { get; }
        IInitializeWarehouseTimestampJob InitializeWarehouseTimestampJob { get; }
        PublishPipelinesJob PublishPipelinesJob { get; }

        RestrictModelRolesJob RestrictModelRolesJob { get; }

        IParallelStructureScriptsJob PreStructureScriptsJob { get; }

        IParallelStructureScriptsJob PostStructureScriptsJob { get; }

        PublishModelRolesJob PublishModelRolesJob { get; }
        RestrictODataSqlUserJob RestrictODataSqlUserJob { get; }
        PublishODataSqlUserJob PublishODataSqlUserJob { get; }
        PublishODataModelRolesJob PublishODataModelRolesJob { get; }
        IPublishODataSchemaJob PublishODataSchemaJob { get; }
        IMaterializePipelineRelationshipsJob MaterializeRelationshipsJob { get; }
        bool ODataEnabled { get; }
        bool OptimizeForWarehouseReporting { get; }
    }
}
