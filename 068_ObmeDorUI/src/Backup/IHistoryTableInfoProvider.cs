/*
 * Returns a read-only list of history table info, honouring a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;

namespace ObmeDor.UI.Backup {
    public interface IHistoryTableInfoProvider {
        IReadOnlyList<HistoryTableInfo> GetAllHistoryTables(CancellationToken cancellationToken);
    }
}
