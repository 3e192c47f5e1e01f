/*
 * Reads a command-cancelling reader either into column metadata plus rows, or into rows alone.
 */
using System.Collections.Generic;
using ObmeDor.Core.Relational;
using System.Data.Common;

namespace ObmeDor.Warehouse
{
    public interface ISqlQueryDataReader
    {
        (IReadOnlyList<ISqlColumn> Columns, IEnumerable<IDataRow> Rows) ReadData(ICommandCancellingDataReader reader);

        IEnumerable<IDataRow> ReadDataRows(ICommandCancellingDataReader reader);
    }
}
