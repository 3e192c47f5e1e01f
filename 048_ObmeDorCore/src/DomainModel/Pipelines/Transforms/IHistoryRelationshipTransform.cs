using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms
{
    public interface IHistoryRelationshipTransform
    {
        /// <summary>
        /// Adds an optional link from the input table to a history table, and modifies the existing schema by adding
        /// the required columns to flag existing fact rows that are the latest rows in the history table.
        /// </summary>
        /// <param name="pipeline">Pipeline to modify.</param>
        /// <param name="inputSchema">Schema provided by the input table.</param>
        /// <returns>The output schema. If no [Latest/Active] indicator is required, the same schema as passed in.</returns>
        IPipelineTableSchema GetSchema(IPipeline pipeline, IPipelineTableSchema inputSchema);

        /// <summary>
        /// Generates the query to perform the revisioned history transform on the supplied table.
        /// </summary>
        /// <param name="pipeline">Pipeline to perform the transform as a part of.</param>
        /// <param name="inputSchema">Schema of the input from the optionally linked history table.</param>
        /// <param name="sourceTable">Table id of where the data fed in from.</param>
        /// <param name="tableIdGenerator">Generator to generate the pipeline table ids.</param>
        /// <param name="pipelineParametersProvider">Provides the parameters for the pipelines, such as dates, execution start time etc. </param>
        /// <returns>Query containing the SQL for the step, and the corresponding resulting <see cref="SqlModel.Model"/>.</returns>
        IQuerySql GenerateQuery(IPipeline pipeline, IPipelineTableSchema inputSchema, ITableId sourceTable, ITableIdGenerator tableIdGenerator, IPipelineParametersProvider pipelineParametersProvider);

        /// <summary>
        /// Same transform as GenerateQuery, but built on an existing select source for incremental
        /// loads instead of a source table id.
        /// </summary>
        IQuerySql GenerateIncrementalQuery(ISelectSource sourceQuery,
            IPipeline pipeline,
            IPipelineTableSchema inputSchema,
            ITableIdGenerator tableIdGenerator,
            IPipelineParametersProvider pipelineParametersProvider);
    }
}
