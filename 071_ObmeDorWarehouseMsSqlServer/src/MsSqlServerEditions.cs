/*
 * Holds the SQL Azure edition name as a shared string constant.
 */
namespace ObmeDor.Warehouse.MsSqlServer
{
    public static class MsSqlServerEditions
    {
        public const string SqlAzure = "SQL Azure";
    }
}
