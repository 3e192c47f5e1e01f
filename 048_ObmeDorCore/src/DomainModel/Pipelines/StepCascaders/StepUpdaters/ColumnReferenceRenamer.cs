using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ObmeDor.SqlGraph;
using ObmeDor.SqlParser.Visitors;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters;

/// <summary>
/// Splices new column names into SQL text at positions reported by the parser.
/// </summary>
public class ColumnReferenceRenamer : IColumnReferenceRenamer
{
    private readonly IIdentifierSqlGenerator identifierSqlGenerator;

    public ColumnReferenceRenamer(IIdentifierSqlGenerator identifierSqlGenerator)
    {
        this.identifierSqlGenerator = identifierSqlGenerator;
    }

    [return: NotNullIfNotNull("statement")]
    public string? RenameColumnReferences(
        IReadOnlyList<ExplicitlyUsedColumn> referencedColumns,
        DatabaseName oldColumn,
        DatabaseName newColumn,
        string? statement)
    {
        // Null and empty text are returned unchanged, so a missing override condition stays null.
        if (statement.IsNullOrEmpty())
            return statement;
        var renamedExpression = statement;
        // Start from the last and move backwards through the columns
        foreach (var column in referencedColumns.OrderByDescending(r => r.Position))
        {
            // The match ignores case. Only references whose resolved name is the old column are
            // replaced; others at other positions stay as they are.
            if (column.ColumnName.EqualsIgnoreCase(oldColumn.Value!) &&
                renamedExpression.Contains(oldColumn.Value!, StringComparison.InvariantCultureIgnoreCase))
            {
                var replacedColumn = GetReplacedColumnText(oldColumn, newColumn, column);
                renamedExpression = renamedExpression.Substring(0, column.Position)
                                    + replacedColumn
                                    + renamedExpression.Substring(column.Position + column.ColumnText.Length);
            }
        }

        return renamedExpression;
    }

    private string GetReplacedColumnText(DatabaseName oldColumn, DatabaseName newColumn,
        ExplicitlyUsedColumn sqlColumn)
    {
        // The last case-insensitive occurrence of the old name is replaced, so a qualifier in
        // ColumnText such as a table prefix keeps its original text.
        var index = sqlColumn.ColumnText.LastIndexOf(oldColumn.Value!, StringComparison.OrdinalIgnoreCase);
        var replacedColumn = index < 0
            ? sqlColumn.ColumnText
            : sqlColumn.ColumnText.Substring(0, index) + (string)newColumn
              + sqlColumn.ColumnText.Substring(index + oldColumn.Value!.Length);
        // if the column wasn't surrounded by brackets before, ensure it is surrounded by brackets now
        if (sqlColumn.ColumnText == sqlColumn.ColumnName)
            replacedColumn = this.identifierSqlGenerator.GenerateSql(replacedColumn);
        return replacedColumn;
    }
}
