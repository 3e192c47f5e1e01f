/*
 * Build the publish run as an aggregate job: the constructor stores every child job plus two
 * flags, and Children yields them in order. ModellerCoreSwitch.SchemaBinding.Enabled picks where
 * structure scripts go, empty script jobs are skipped, ODataEnabled adds the OData jobs, and
 * OptimizeForWarehouseReporting adds relationship materialization last.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Security.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

/// <summary>
/// Publishes the model to the warehouse: cleanup, structure scripts and the pipelines, then the
/// model roles, the OData jobs and the relationships, in the order 068's PublishJobViewModel shows.
/// </summary>
public class PublishJob : AggregateJob, IPublishJob
{
    /// <summary>
    /// Pre- and post-structure jobs share a type, so swapping those two arguments compiles and
    /// silently swaps when they run.
    /// </summary>
    public PublishJob(ICleanupWarehouseJob cleanupWarehouseJob, IInitializeWarehouseTimestampJob initializeWarehouseTimestampJob,
        PublishPipelinesJob publishPipelinesJob, IParallelStructureScriptsJob preStructureScriptsJob, IParallelStructureScriptsJob postStructureScriptsJob,
        RestrictModelRolesJob restrictModelRolesJob, PublishModelRolesJob publishModelRolesJob,
        RestrictODataSqlUserJob restrictODataSqlUserJob, PublishODataSqlUserJob publishODataSqlUserJob,
        PublishODataModelRolesJob publishODataModelRolesJob, IPublishODataSchemaJob publishODataSchemaJob,
        IMaterializePipelineRelationshipsJob materializeRelationshipsJob, bool oDataEnabled, bool optimizeForWarehouseReporting)
    {
        CleanupWarehouseJob = cleanupWarehouseJob;
        InitializeWarehouseTimestampJob = initializeWarehouseTimestampJob;
        PublishPipelinesJob = publishPipelinesJob;
        PreStructureScriptsJob = preStructureScriptsJob;
        PostStructureScriptsJob = postStructureScriptsJob;
        RestrictModelRolesJob = restrictModelRolesJob;
        PublishModelRolesJob = publishModelRolesJob;
        RestrictODataSqlUserJob = restrictODataSqlUserJob;
        PublishODataSqlUserJob = publishODataSqlUserJob;
        PublishODataModelRolesJob = publishODataModelRolesJob;
        PublishODataSchemaJob = publishODataSchemaJob;
        MaterializeRelationshipsJob = materializeRelationshipsJob;
        ODataEnabled = oDataEnabled;
        OptimizeForWarehouseReporting = optimizeForWarehouseReporting;
    }

    public ICleanupWarehouseJob CleanupWarehouseJob { get; }
    public IInitializeWarehouseTimestampJob InitializeWarehouseTimestampJob { get; }
    public PublishPipelinesJob PublishPipelinesJob { get; }
    public RestrictModelRolesJob RestrictModelRolesJob { get; }
    public IParallelStructureScriptsJob PreStructureScriptsJob { get; }
    public IParallelStructureScriptsJob PostStructureScriptsJob { get; }
    public PublishModelRolesJob PublishModelRolesJob { get; }
    public RestrictODataSqlUserJob RestrictODataSqlUserJob { get; }
    public PublishODataSqlUserJob PublishODataSqlUserJob { get; }
    public PublishODataModelRolesJob PublishODataModelRolesJob { get; }
    public IPublishODataSchemaJob PublishODataSchemaJob { get; }
    public IMaterializePipelineRelationshipsJob MaterializeRelationshipsJob { get; }
    public bool ODataEnabled { get; }
    public bool OptimizeForWarehouseReporting { get; }

    /// <summary>
    /// This covers only the aggregate itself; each child still declares its own behavior.
    /// </summary>
    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    /// <summary>
    /// An iterator is rerun on each enumeration, so the switch, the script lists and the flags are
    /// read at that point. With schema binding on and every optional job present, twelve children
    /// are yielded; with it off and nothing optional, there are four: cleanup, timestamp,
    /// pipelines, model roles.
    /// </summary>
    protected override IEnumerable<IJob> Children
    {
        get
        {
            // With schema binding on, the pre-structure scripts run before cleanup and the
            // post-structure scripts after the pipelines; with it off, cleanup comes first and
            // there are no post-structure scripts.
            if (ModellerCoreSwitch.SchemaBinding.Enabled)
            {
                // A script job with no scripts is never yielded.
                if (PreStructureScriptsJob.ProcessScriptJobs.Any())
                    yield return PreStructureScriptsJob;

                yield return CleanupWarehouseJob;
                yield return InitializeWarehouseTimestampJob;
                yield return PublishPipelinesJob;

                if (PostStructureScriptsJob.ProcessScriptJobs.Any())
                    yield return PostStructureScriptsJob;

                // RestrictModelRolesJob is yielded only in this branch, so with schema binding off
                // it never runs.
                yield return RestrictModelRolesJob;
            }
            else
            {
                yield return CleanupWarehouseJob;
                yield return InitializeWarehouseTimestampJob;

                if (PreStructureScriptsJob.ProcessScriptJobs.Any())
                    yield return PreStructureScriptsJob;

                yield return PublishPipelinesJob;
            }

            // Model roles follow in both branches.
            yield return PublishModelRolesJob;

            // The four OData jobs run in this fixed order, and none of them runs unless
            // ODataEnabled is true.
            if (ODataEnabled)
            {
                yield return RestrictODataSqlUserJob;
                yield return PublishODataSqlUserJob;
                yield return PublishODataModelRolesJob;
                yield return PublishODataSchemaJob;
            }

            // Relationships come last, after all pipelines and roles are published.
            if (OptimizeForWarehouseReporting)
                yield return MaterializeRelationshipsJob;
        }
    }
}
