/*
 * Creates the pipeline schemas refresh job in merge or refresh-input form and takes no arguments.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public interface IRefreshPipelineSchemasJobFactory
    {
        RefreshPipelineSchemasJob CreateForMergeSchema();

        RefreshPipelineSchemasJob CreateForRefreshInputSchema();
    }
}
