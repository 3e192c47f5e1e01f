/*
 * Makes RefreshPipelineSchemasJob instances for the single pipeline given at construction. The two
 * methods build a merge-schema group or a refresh-input-schema group through the group factory,
 * then wrap it.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public class RefreshPipelineSchemasJobFactory : IRefreshPipelineSchemasJobFactory
{
    private readonly IRefreshPipelineSchemasJobGroupFactory _refreshPipelineSchemasJobGroupFactory;
    /// <summary>
    /// Fixed for this factory's lifetime, so every job it creates targets the same pipeline.
    /// </summary>
    private readonly IPipeline _pipeline;

    public RefreshPipelineSchemasJobFactory(IRefreshPipelineSchemasJobGroupFactory refreshPipelineSchemasJobGroupFactory, IPipeline pipeline)
    {
        _refreshPipelineSchemasJobGroupFactory = refreshPipelineSchemasJobGroupFactory;
        _pipeline = pipeline;
    }

    public RefreshPipelineSchemasJob CreateForMergeSchema() =>
        new(_refreshPipelineSchemasJobGroupFactory.CreateForMergeSchema(_pipeline));

    public RefreshPipelineSchemasJob CreateForRefreshInputSchema() =>
        new(_refreshPipelineSchemasJobGroupFactory.CreateForRefreshInputSchema(_pipeline));
}
