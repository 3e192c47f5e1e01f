using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.SqlParser.Visitors;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters
{
    /// <summary>
    /// Renames a column inside a calculation's expressions using the column references already
    /// found by parsing.
    /// </summary>
    public interface ICalculationColumnRenamer
    {
        /// <summary>
        /// The referenced columns come from the SQL parser's visitor, so only parsed uses of the
        /// old name are rewritten. Those of a SQL expression's incremental override condition are
        /// passed separately, found in the condition's own text.
        /// </summary>
        void Rename(IStep step, IHydratedCalculationSettings calculation, IReadOnlyList<ExplicitlyUsedColumn> referencedColumns, DatabaseName oldColumn, DatabaseName newColumn,
            IReadOnlyList<ExplicitlyUsedColumn>? overrideConditionColumns = null);
    }
}
