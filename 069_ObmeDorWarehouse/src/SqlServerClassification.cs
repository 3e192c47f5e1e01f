/*
 * Classifies a server string as Azure SQL or Fabric by the domain suffix of its host.
 */
using System;
using System.Linq;

namespace ObmeDor.Warehouse {
    public static class SqlServerClassification {
        public static bool IsAzureSqlServer(string server) => GetHost(server).EndsWith(".database.windows.net", StringComparison.OrdinalIgnoreCase);

        public static bool IsFabricServer(string server) => GetHost(server).EndsWith(".database.fabric.microsoft.com", StringComparison.OrdinalIgnoreCase);


        /// <summary>
        /// Drops any port after a comma, so host,1433 gives host, and a string without a comma is
        /// returned whole.
        /// </summary>
        private static string GetHost(string server) => server.Split(',').First();
    }
}
