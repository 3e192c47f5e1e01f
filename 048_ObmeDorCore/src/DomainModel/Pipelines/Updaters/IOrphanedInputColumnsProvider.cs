/*
 * Declares a parameterless method that returns orphaned input columns as an IEnumerable of
 * IColumn.
 */
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IOrphanedInputColumnsProvider
{
    IEnumerable<IColumn> OrphanedInputColumns();
}
