using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms
{
    /// <summary>
    /// Transform used to modify data schema in pipelines.
    /// </summary>
    public interface ISchemaTransform
    {
        /// <summary>
        /// Changes only the schema; it takes no pipeline context.
        /// </summary>
        IPipelineTableSchema GetSchema(IPipelineTableSchema inputSchema);
    }
}
