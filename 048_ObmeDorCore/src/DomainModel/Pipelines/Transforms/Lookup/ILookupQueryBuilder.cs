/*
 * Generates the SQL query for a lookup transform from the input schema and the list of hydrated
 * lookup columns. Both methods also take the pipeline, a table id generator, a parameter provider,
 * the actual load type and a named table id resolver.
 */
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup
{
    public interface ILookupQueryBuilder
    {
        IQuerySql GenerateQuery(ITableId sourceTable, ITableIdGenerator pipelineTableIdGenerator, IPipelineTableSchema inputSchema, IReadOnlyList<IHydratedLookupSettings> lookupColumns, IPipeline pipeline, IPipelineParametersProvider pipelineParametersProvider, ActualLoadType actualLoadType, INamedTableIdResolver namedTableIdResolver);
        /// <summary>
        /// The incremental variant starts from an existing select source instead of a table id and
        /// also receives the step.
        /// </summary>
        IQuerySql GenerateIncrementalQuery(ISelectSource sourceQuery, ITableIdGenerator pipelineTableIdGenerator, IPipelineTableSchema inputSchema, IReadOnlyList<IHydratedLookupSettings> lookupColumns, IPipeline pipeline, IStep step, IPipelineParametersProvider pipelineParametersProvider, ActualLoadType actualLoadType, INamedTableIdResolver namedTableIdResolver);
    }
}
