/*
 * Builds a fresh statement source-columns provider on each call from the step's pipeline
 * references and input schema, with "@IN" as the input table name. The table name and table
 * columns providers are created per call as well, so the single shared factory instance keeps no
 * state between steps.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Validation.Transform;
using ObmeDor.SqlParser.Visitors;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters;

[SingleInstance]
public class SqlStatementExplicitlyUsedSourceColumnsProviderFactory
{
    public StatementExplicitlyUsedSourceColumnsProvider Create(IReadOnlyList<IPipelineReference> pipelineReferences,
        IPipelineTableSchema inputSchema)
    {
        ITableNameProvider tableNameProvider = new TableNameProvider(pipelineReferences);
        ITableColumnsProvider tableColumnsProvider =
            new TableColumnsProvider(pipelineReferences, inputSchema, tableNameProvider);
        var provider =
            new StatementExplicitlyUsedSourceColumnsProvider("@IN", tableNameProvider, tableColumnsProvider);
        return provider;
    }
}
