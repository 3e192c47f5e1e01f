/*
 * Given a preview schema and column names, returns a read-only list of integer positions giving
 * the column order.
 */
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Controllers.Helper
{
    public interface IPreviewDownloadColumnsSorter
    {
        IReadOnlyList<int> GetColumnsOrder(IDataTableSchema previewSchema, IEnumerable<string> columns);
    }
}
