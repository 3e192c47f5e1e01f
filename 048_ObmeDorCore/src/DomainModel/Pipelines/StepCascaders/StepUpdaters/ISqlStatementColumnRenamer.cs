/*
 * Renames a column in one SQL step, given the referenced columns and the old and new database
 * names.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.SqlParser.Visitors;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters
{
    public interface ISqlStatementColumnRenamer
    {
        void Rename(ISqlStep step, IReadOnlyList<ExplicitlyUsedColumn> referencedColumns, DatabaseName oldColumn, DatabaseName newColumn);
    }
}
