/*
 * Parses a whole SQL statement, rather than an expression, and asks the caller's statement
 * provider for the columns it explicitly uses; the result is the column list
 * SqlStatementColumnRenamer rewrites with. When the parser returns null, the list is empty, so a
 * statement that cannot be parsed gets no column positions to rename.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.SqlParser;
using ObmeDor.SqlParser.Visitors;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters;

[SingleInstance]
public class SqlStepExplicitlyUsedColumnProvider
{
    private readonly NoUnparsedPipelinesSqlStatementsParser noUnparsedPipelinesSqlStatementsParser;

    public SqlStepExplicitlyUsedColumnProvider(NoUnparsedPipelinesSqlStatementsParser noUnparsedPipelinesSqlStatementsParser)
    {
        this.noUnparsedPipelinesSqlStatementsParser = noUnparsedPipelinesSqlStatementsParser;
    }

    public IReadOnlyList<ExplicitlyUsedColumn> GetReferencedColumns(string sqlStatement,
        StatementExplicitlyUsedSourceColumnsProvider explicitlyUsedSourceColumnsProvider)
    {
        var statement = this.noUnparsedPipelinesSqlStatementsParser.ParseStatement(sqlStatement);
        if (statement == null)
            return System.Array.Empty<ExplicitlyUsedColumn>();
        var columns = explicitlyUsedSourceColumnsProvider.GetColumns(statement);
        return columns;
    }
}
