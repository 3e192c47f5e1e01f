/*
 * Runs a user-written SQL statement as a pipeline step. The output schema is delegated to
 * SqlSchemaTransform. GenerateQuery wraps the statement in a QStatementQuery that resolves its
 * tokens and applies two replacers, one for the source table and one for pipeline parameters.
 * Incremental loading is not offered: SupportsIncrementalQuery is false and
 * GenerateIncrementalQuery throws. The settings' dependencies are exposed as the step's pipeline
 * references.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Query;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms
{
    public class SqlTransform : ITransform
    {
        private readonly IHydratedSqlStatementSettings _settings;
        private readonly SqlSchemaTransform _schemaTransform;

        public SqlTransform(IHydratedSqlStatementSettings settings, SqlSchemaTransform schemaTransform)
        {
            _settings = settings;
            _schemaTransform = schemaTransform;
        }

        public IPipelineTableSchema GetSchema(IPipelineTableSchema inputSchema)
        {
            return _schemaTransform.GetSchema(inputSchema);
        }

        public IQuerySql GenerateQuery(
            ITableId sourceTable,
            IPipeline pipeline,
            IPipelineParametersProvider pipelineParametersProvider,
            IPipelineTableSchema inputSchema,
            ActualLoadType actualLoadType,
            ITableIdGenerator pipelineTableIdGenerator,
            INamedTableIdResolver namedTableIdResolver)
        {
            // The statement's tokens are materialized into an array once per call and paired with
            // the table id generator that names the tables they refer to.
            var tokensProvider =
                new TokensProvider(_settings.SqlStatement.Tokens.ResolveValid().ToArray(), pipelineTableIdGenerator);

            // Parameters are resolved for the specific pipeline passed in, so the same settings
            // can yield different SQL in different pipelines.
            var replacers = SqlTokenReplacers(
                sourceTable,
                new ParameterResolver(
                    pipelineParametersProvider.ParametersFor(pipeline)));

            // The fixed alias is the name under which the statement is referenced as a subquery.
            var query = new QStatementQuery(_settings.SqlStatement.Statement, tokensProvider, replacers)
            {
                ExplicitAlias = "InnerQuery"
            };

            return query;
        }

        public IQuerySql GenerateIncrementalQuery(
            ISelectSource sourceQuery,
            IPipeline pipeline,
            IStep step,
            IPipelineParametersProvider pipelineParametersProvider,
            IPipelineTableSchema inputSchema,
            ActualLoadType actualLoadType,
            ITableIdGenerator pipelineTableIdGenerator,
            INamedTableIdResolver namedTableIdResolver)
        {
            // Callers must check SupportsIncrementalQuery before calling this, since it throws
            // unconditionally.
            throw new System.InvalidOperationException("Incremental query is not supported for the SQL transform.");
        }

        public bool SupportsIncrementalQuery => false;

        public string ViewNameSuffix => "Sql";
      
        public IEnumerable<IPipelineReference> PipelineReferences => _settings.Dependencies;

        /// <summary>
        /// A lazy iterator that yields the source-table replacer first and the parameter replacer
        /// second. Each enumeration creates fresh replacer instances.
        /// </summary>
        private static IEnumerable<ISqlTokenReplacer> SqlTokenReplacers(
            ITableId sourceTable,
            IParameterResolver parameterResolver)
        {
            yield return SourceTableSqlTokenReplacer.ForTable(sourceTable);
            yield return new ParametersSqlTokenReplacer(
                parameterResolver,
                new ParameterTokenReplacer(),
                new ParameterListValueProvider(new InClauseExpressionValueSplitter()));
        }
    }
}
