/*
 * Renames one column in a SQL step's statement text through the injected column reference renamer,
 * using columns found at positions in that same statement. The new text is applied with
 * ApplyColumnRenames only when it differs from the stored statement, so an unchanged statement is
 * left alone. Unlike the calculation renamer, no change notification is raised here.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.SqlParser.Visitors;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters;

[SingleInstance]
public class SqlStatementColumnRenamer : ISqlStatementColumnRenamer
{
    private readonly IColumnReferenceRenamer columnReferenceRenamer;

    public SqlStatementColumnRenamer(IColumnReferenceRenamer columnReferenceRenamer)
    {
        this.columnReferenceRenamer = columnReferenceRenamer;
    }

    public void Rename(ISqlStep step, IReadOnlyList<ExplicitlyUsedColumn> referencedColumns,
        DatabaseName oldColumn, DatabaseName newColumn)
    {
        var originalStatement = step.HydratedSqlStatementSettings.SqlStatement.Statement;
        var renamedStatement =
            this.columnReferenceRenamer.RenameColumnReferences(referencedColumns, oldColumn, newColumn,
                originalStatement);
        if (renamedStatement != originalStatement)
            step.HydratedSqlStatementSettings.ApplyColumnRenames(renamedStatement);
    }
}
