/*
 * Formats a warehouse collation as a string.
 */
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Validation;

public interface ICollationFormatter
{
    string FormatCollation(Collation warehouseCollation);
}
