/*
 * Provides fixed script names as read-only properties; each returns its own property name.
 */
namespace ObmeDor.Warehouse.MsSqlServer
{
    public static class ScriptNames
    {
        public static string TimeZoneToTimeZone
        {
            get { return "TimeZoneToTimeZone"; }
        }

        public static string UtcToTimeZone
        {
            get { return "UtcToTimeZone"; }
        }
    }
}
