/*
 * Tells whether a database object is a table or a view; Table is the default zero value.
 */
using JetBrains.Annotations;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Results;

public enum TableType
{
    Table,
    View
}
