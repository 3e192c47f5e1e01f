/*
 * Schema and SQL generation for one pipeline transform. It derives the output schema from an input
 * schema, builds a full query from a source table, and builds an incremental query on top of a
 * prior select source.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms
{
    /// <summary>
    /// The composition of schema and sql transforms to a table.
    /// </summary>
    public interface ITransform
    {
        IPipelineTableSchema GetSchema(IPipelineTableSchema inputSchema);

        /// <summary>
        /// Both query methods take the actual load type and resolvers for generated table ids and
        /// named tables.
        /// </summary>
        IQuerySql GenerateQuery(ITableId sourceTable,
            IPipeline pipeline,
            IPipelineParametersProvider pipelineParametersProvider,
            IPipelineTableSchema inputSchema,
            ActualLoadType actualLoadType,
            ITableIdGenerator pipelineTableIdGenerator,
            INamedTableIdResolver namedTableIdResolver);

        /// <summary>
        /// Also receives the step; a caller can check SupportsIncrementalQuery before choosing this
        /// method over GenerateQuery.
        /// </summary>
        IQuerySql GenerateIncrementalQuery(ISelectSource sourceQuery,
            IPipeline pipeline,
            IStep step,
            IPipelineParametersProvider pipelineParametersProvider,
            IPipelineTableSchema inputSchema,
            ActualLoadType actualLoadType,
            ITableIdGenerator pipelineTableIdGenerator,
            INamedTableIdResolver namedTableIdResolver);

        bool SupportsIncrementalQuery { get; }

        IEnumerable<IPipelineReference> PipelineReferences { get; }

        /// <summary>
        /// Suffix for a view name tied to this transform.
        /// </summary>
        string ViewNameSuffix { get; }
    }
}
