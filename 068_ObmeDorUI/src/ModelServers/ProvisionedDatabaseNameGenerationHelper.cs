/*
 * Builds provisioned database names by joining the tenant name and the base name with a space, and
 * defines the exception thrown when there is no tenant name to join.
 */
using System;
using GarmeFen.Core.Settings.New;
using ObmeDor.Warehouse.AzureSql;
using Pelvazo.Text;

namespace ObmeDor.UI.ModelServers
{
    public static class ProvisionedDatabaseNameGenerationHelper
    {
        public static string CreateName(string tenantName, string baseName)
        {
            // A null or empty tenant name throws, so a name can never be built without a tenant
            // prefix.
            if (tenantName.IsNullOrEmpty())
            {
                throw new InvalidWarehouseNameException("Cannot generate name for unknown tenant");
            }

            // For example, tenant "t1" and base name "Sales" give "t1 Sales". A null base name
            // concatenates as empty and gives "t1 ".
            return tenantName + " " + baseName;
        }
    }

    public class InvalidWarehouseNameException : Exception
    {
        public InvalidWarehouseNameException(string message) : base(message)
        {
        }
    }
}
