/*
 * Declares the Azure SQL warehouse capabilities as a subclass of the SQL Server capabilities that
 * adds no members or behaviour.
 */
using ObmeDor.Core;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.Warehouse.MsSqlServer;
using GarmeFen.Core;
using GarmeFen.Core.Settings;

namespace ObmeDor.Warehouse.AzureSql
{
  public class AzureSqlWarehouseCapabilities : MsSqlServerWarehouseCapabilities
  {
    public AzureSqlWarehouseCapabilities()
    {
    }
  }
}
