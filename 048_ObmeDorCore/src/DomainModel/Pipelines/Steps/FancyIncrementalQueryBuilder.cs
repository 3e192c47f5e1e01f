/*
 * Builds the query an incremental load reads by chaining the incremental queries of a pipeline's
 * steps and transforms on top of its staging table. Both public methods run the same step chain
 * from the staging table, then wrap it, one through the view finalizer and one through change
 * tracking columns, and alias it IncrementalLoadQuery. Each step's output feeds the next step, and
 * within a step each transform's output feeds the next transform, so their order decides how the
 * query nests.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    [SingleInstance(As = new[] { typeof(IFancyIncrementalQueryBuilder) })]
    public class FancyIncrementalQueryBuilder : IFancyIncrementalQueryBuilder
    {
        private readonly ITableIdGeneratorFactory tableIdGeneratorFactory;
        private readonly IStagingTableIdProvider stagingTableIdProvider;

        public FancyIncrementalQueryBuilder(
            ITableIdGeneratorFactory tableIdGeneratorFactory,
            IStagingTableIdProvider stagingTableIdProvider)
        {
            this.tableIdGeneratorFactory = tableIdGeneratorFactory;
            this.stagingTableIdProvider = stagingTableIdProvider;
        }

        public ISelectSource BuildIncrementalQueryForTable(IPipeline pipeline, IPipelineParametersProvider pipelineParametersProvider, INamedTableIdResolver tableIdResolver, IViewFinalizer viewFinalizer, AddAndUpdate actualLoadType)
        {
            var stagingTable = new QTable(this.stagingTableIdProvider.GetStagingTable(pipeline));

            ISelectSource queryFromTransforms = this.BuildIncrementalQuery(stagingTable, pipeline, actualLoadType, pipelineParametersProvider, tableIdResolver);

            // The finalizer gets the bare staging table when no step produced a query, and it may
            // itself return null.
            ISelectSource incrementalLoadQuery = viewFinalizer.GenerateIncrementalQuery(queryFromTransforms ?? stagingTable, pipeline);

            // Falls back from the finalizer's query to the transform chain to the staging table,
            // so the result is never null; the alias is set only when that object implements
            // IQuerySql.
            var result = incrementalLoadQuery ?? queryFromTransforms ?? stagingTable;
            if (result is IQuerySql querySql)
            {
                querySql.ExplicitAlias = "IncrementalLoadQuery";
            }

            return result;
        }

        public ISelectSource BuildIncrementalQueryForChangeTracking(IPipeline pipeline, IPipelineParametersProvider pipelineParametersProvider, INamedTableIdResolver tableIdResolver, ChangeTrackingColumns changeTrackingColumns, AddAndUpdate actualLoadType)
        {
            var stagingTable = new QTable(this.stagingTableIdProvider.GetStagingTable(pipeline));

            var queryFromTransforms = this.BuildIncrementalQuery(stagingTable, pipeline, actualLoadType, pipelineParametersProvider, tableIdResolver);

            // The change tracking wrapper is always applied here, so the result is a QSelect that
            // takes the alias directly.
            QSelect result = ChangeTracking.GenerateSourceQueryForIncremental(queryFromTransforms ?? stagingTable, changeTrackingColumns);

            result.ExplicitAlias = "IncrementalLoadQuery";

            return result;
        }

        private ISelectSource BuildIncrementalQuery(ISelectSource initialQuery, IPipeline pipeline, AddAndUpdate actualLoadType, IPipelineParametersProvider pipelineParametersProvider, INamedTableIdResolver namedTableIdResolver)
        {
            // Stays null until some step yields a query, and a step returning null leaves the
            // chain as it was; if no step yields one, null is returned and callers use the staging
            // table.
            ISelectSource queryAcross = null;
            foreach (var step in pipeline.Steps)
            {
                var query = this.BuildStepIncrementalQuery(queryAcross ?? initialQuery, pipeline, step, actualLoadType, pipelineParametersProvider, namedTableIdResolver);
                if (query != null)
                {
                    queryAcross = query;
                }
            }

            return queryAcross;
        }

        private ISelectSource BuildStepIncrementalQuery(ISelectSource initialQuery, IPipeline pipeline, IStep step, ActualLoadType actualLoadType, IPipelineParametersProvider pipelineParametersProvider, INamedTableIdResolver namedTableIdResolver)
        {
            var stepIndex = pipeline.Steps.IndexOf(step);

            var tableIdGenerator = this.tableIdGeneratorFactory.CreateForProcess();

            // Binds pipeline, step and parameters into two callbacks. One asks a transform for its
            // incremental query with a generator shared by the whole step. The other builds a view
            // id from the database, step index, view name suffix, transform index and step id.
            return BuildStepIncrementalQuery(
                step.Transforms,
                initialQuery,
                step,
                namedTableIdResolver,
                (transform, inputQuery, inputSchema) => transform.GenerateIncrementalQuery(inputQuery, pipeline, step, pipelineParametersProvider, inputSchema, actualLoadType, tableIdGenerator, namedTableIdResolver),
                (viewNameSuffix, transformIndex) => new StepTransformViewId((string)pipeline.DerivedPipelineName.Database, stepIndex, viewNameSuffix, transformIndex, step.Id));
        }

        private static ISelectSource BuildStepIncrementalQuery(
            IEnumerable<ITransform> transforms,
            ISelectSource initialTable,
            IStep step,
            INamedTableIdResolver namedTableIdResolver,
            System.Func<ITransform, ISelectSource, IPipelineTableSchema, IQuerySql> queryGenerator,
            System.Func<string, int, StepTransformViewId> viewTableIdGenerator)
        {
            var transformIndex = 0;
            // The schema advances after every transform, whether or not it produced a query, so
            // each transform sees its predecessor's output schema.
            var inputSchema = step.InputSchema;
            ISelectSource queryAcross = null;
            foreach (var transform in transforms)
            {
                if (transform.SupportsIncrementalQuery)
                {
                    var query = queryGenerator(transform, queryAcross ?? initialTable, inputSchema);
                    if (query != null)
                    {
                        // The query is aliased with the resolved table name of this transform's
                        // view id. The index advances only when a query was produced, so a
                        // transform returning null leaves its index to the next transform.
                        query.ExplicitAlias = namedTableIdResolver.Resolve(viewTableIdGenerator(transform.ViewNameSuffix, transformIndex)).Table;
                        queryAcross = query;
                        ++transformIndex;
                    }
                }
                else
                {
                    // A transform without incremental support drops the chain so far and reads its
                    // own view by id. With A (incremental), B (not) and C (incremental), B reads
                    // its view at index 1 and C wraps that view at index 2, dropping A's query.
                    queryAcross = new QTable(viewTableIdGenerator(transform.ViewNameSuffix, transformIndex));
                    ++transformIndex;
                }

                inputSchema = transform.GetSchema(inputSchema);
            }

            return queryAcross;
        }
    }
}
