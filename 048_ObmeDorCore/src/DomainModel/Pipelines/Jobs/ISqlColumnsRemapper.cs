/*
 * Remaps a pipeline's SQL columns using its previous staging schema and its previous source
 * schema.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using Preview;
    using Results;

    public interface ISqlColumnsRemapper
    {
        void RemapSqlColumns(
            IPipeline pipeline,
            IPipelineTableSchema previousStagingSchema, 
            IPipelineTableSchema previousSourceSchema);
    }
}
