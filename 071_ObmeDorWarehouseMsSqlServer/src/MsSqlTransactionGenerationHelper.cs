namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// Wraps a batch of T-SQL statements in one transaction. XACT_ABORT makes any failing statement roll the whole
    /// batch back, so a multi-statement change (e.g. a history table's update and insert) is applied entirely or not at all.
    /// </summary>
    public static class MsSqlTransactionGenerationHelper
    {
        public static string WrapQueryInTransaction(string query) =>
            "SET XACT_ABORT ON;\r\nBEGIN TRANSACTION;\r\n" + query + "\r\nCOMMIT TRANSACTION;";
    }
}
