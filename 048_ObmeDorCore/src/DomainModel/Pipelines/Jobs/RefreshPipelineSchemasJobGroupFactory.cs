/*
 * Decides, per pipeline, whether an input schema refresh job should exist, then assembles a
 * RefreshPipelineSchemasJobGroup. Both public methods share the same gate and assembly and differ
 * only in which validating factory method makes the input job. When the gate says no, the group
 * carries Maybe.None for the input job. A step schemas job is created for every pipeline, whatever
 * the loader kind.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public class RefreshPipelineSchemasJobGroupFactory : IRefreshPipelineSchemasJobGroupFactory
{
    private readonly IValidatingRefreshPipelineInputSchemaJobFactory _refreshPipelineLoaderSchemaJobFactory;
    private readonly IRefreshStepSchemasJobFactory _refreshStepSchemasJobFactory;


    public RefreshPipelineSchemasJobGroupFactory(
        IValidatingRefreshPipelineInputSchemaJobFactory refreshPipelineLoaderSchemaJobFactory,
        IRefreshStepSchemasJobFactory refreshStepSchemasJobFactory)
    {
        _refreshPipelineLoaderSchemaJobFactory = refreshPipelineLoaderSchemaJobFactory;
        _refreshStepSchemasJobFactory = refreshStepSchemasJobFactory;
    }

    public RefreshPipelineSchemasJobGroup CreateForMergeSchema(IPipeline pipeline)
    {
        var refreshPipelineInputSchemaJob = ShouldCreateRefreshSchemaJob(pipeline)
            ? _refreshPipelineLoaderSchemaJobFactory.CreateForMergeSchema(pipeline).Maybe()
            : Maybe.None<IValidatingRefreshPipelineInputSchemaJob>();

        return Create(pipeline, refreshPipelineInputSchemaJob);
    }

    public RefreshPipelineSchemasJobGroup CreateForRefreshInputSchema(IPipeline pipeline)
    {
        var refreshPipelineInputSchemaJob = ShouldCreateRefreshSchemaJob(pipeline)
            ? _refreshPipelineLoaderSchemaJobFactory.CreateForRefreshInputSchema(pipeline).Maybe()
            : Maybe.None<IValidatingRefreshPipelineInputSchemaJob>();

        return Create(pipeline, refreshPipelineInputSchemaJob);
    }

    /// <summary>
    /// Only data-source-table and data-source-query loaders can be excluded. Each needs a non-null,
    /// valid data source reference whose resolved data source is enabled. The pattern check runs
    /// first, so Resolve is never called on a null or invalid reference. For example, a query
    /// loader whose data source resolves as disabled gives false, and the group then holds just the
    /// step schemas job. The other four loader kinds always give true.
    /// </summary>
    private static bool ShouldCreateRefreshSchemaJob(IPipeline pipeline)
    {
        return pipeline.Loader.Match(
            dataSourceTable =>
                dataSourceTable.DataSource is { IsValid: true } &&
                dataSourceTable.DataSource.Resolve().Enabled,
            dataSourceQuery =>
                dataSourceQuery.DataSource is { IsValid: true } &&
                dataSourceQuery.DataSource.Resolve().Enabled,
            dateSettings => true,
            dataEntryLoader => true,
            pipelineLoader => true,
            warehouseQuery => true);
    }

    /// <summary>
    /// The step schemas job is built here unconditionally, after the input job has been decided.
    /// </summary>
    private RefreshPipelineSchemasJobGroup Create(IPipeline pipeline, Maybe<IValidatingRefreshPipelineInputSchemaJob> validatingRefreshPipelineInputSchemaJob) =>
        new(validatingRefreshPipelineInputSchemaJob, _refreshStepSchemasJobFactory.CreateRefreshStepSchemasJob(pipeline), pipeline);
}
