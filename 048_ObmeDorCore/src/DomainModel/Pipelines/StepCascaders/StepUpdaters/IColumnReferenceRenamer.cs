/*
 * Returns statement text rewritten from the referenced columns and an old and a new database name.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ObmeDor.SqlParser.Visitors;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters
{
    public interface IColumnReferenceRenamer
    {
        /// <summary>
        /// The attribute tells nullable analysis that a non-null statement gives a non-null result.
        /// </summary>
        [return:NotNullIfNotNull("statement")]
        string RenameColumnReferences(IReadOnlyList<ExplicitlyUsedColumn> referencedColumns, DatabaseName oldColumn, DatabaseName newColumn, string statement);
    }
}
