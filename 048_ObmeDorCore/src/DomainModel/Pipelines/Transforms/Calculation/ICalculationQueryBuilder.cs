/*
 * Builds SQL queries for calculation steps. Each method takes the pipeline, a table id generator,
 * the input schema and a parameters provider. The methods differ in where they read from and in
 * how much of the calculation they cover.
 */
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation
{
    public interface ICalculationQueryBuilder
    {
        /// <summary>
        /// Builds the full query over a source table for a whole calculation transform.
        /// </summary>
        IQuerySql GenerateQuery(ITableId sourceTable, ITableIdGenerator pipelineTableIdGenerator, IPipelineTableSchema inputSchema, IHydratedCalculationTransformSettings calculationTransformSettings, IPipeline pipeline, IPipelineParametersProvider pipelineParametersProvider);

        /// <summary>
        /// Builds on an existing select source instead of a table, and also needs the step.
        /// </summary>
        IQuerySql GenerateIncrementalQuery(ISelectSource sourceQuery,
            ITableIdGenerator pipelineTableIdGenerator,
            IPipelineTableSchema inputSchema,
            IHydratedCalculationTransformSettings calculationTransformSettings,
            IPipeline pipeline,
            IStep step,
            IPipelineParametersProvider pipelineParametersProvider);

        /// <summary>
        /// Covers a single calculation's settings, so that its output data type can be detected.
        /// </summary>
        IQuerySql GenerateQueryForDataTypeDetection(ITableId sourceTable,
            ITableIdGenerator pipelineTableIdGenerator,
            IPipelineTableSchema inputSchema,
            IHydratedCalculationSettings calculationColumn,
            IPipeline pipeline,
            IPipelineParametersProvider pipelineParametersProvider);
    }
}
