/*
 * Declares a factory that builds an IColumn for a given step from one DataRowColumn.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public interface ISqlStepColumnFactory
    {
        IColumn Create(IStep step, DataRowColumn dataRowColumn);
    }
}
