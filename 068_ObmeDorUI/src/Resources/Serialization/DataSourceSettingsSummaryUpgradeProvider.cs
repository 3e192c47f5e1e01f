/*
 * Supplies two fixed sequences of settings-summary definitions: one for many data source kinds,
 * and one for the Dynamics AX variants, which uses a different interface type. Both are iterator
 * properties, so nothing is built until a caller enumerates them.
 */
using System.Collections.Generic;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R30;

namespace ObmeDor.UI.Resources.Serialization
{
  public static class DataSourceSettingsSummaryUpgradeProvider
  {
    /// <summary>
    /// Each enumeration runs the iterator again and yields new instances in the order written.
    /// Callers that enumerate more than once get separate objects each pass, so they should cache
    /// the result if they need the same ones.
    /// </summary>
    public static IEnumerable<IDataSourceSettingsSummaryDefinition> Upgraders
    {
      get
      {
        yield return new MsSqlServerSettingSummaryDefinition();
        yield return new ExcelSettingSummaryDefinition();
        yield return new DynamicsCrmSettingSummaryDefinition();
        yield return new Db2SettingSummaryDefinition();
        yield return new DynamicsNavSettingSummaryDefinition();
        yield return new DynamicsMarketingSettingSummaryDefinition();
        yield return new ODataAzureMarketplaceSettingSummaryDefinition();
        yield return new MySqlSettingSummaryDefinition();
        yield return new AzureSqlSettingSummaryDefinition();
        yield return new ODataSettingSummaryDefinition();
        yield return new OracleSettingSummaryDefinition();
        yield return new CsvSettingSummaryDefinition();
        yield return new SageX3SettingSummaryDefinition();
        yield return new RssSalesForceSettingSummaryDefinition();
        yield return new SQLiteSettingSummaryDefinition();
        yield return new TogglSettingSummaryDefinition();
        yield return new VerticaSettingSummaryDefinition();
        yield return new ZendeskSettingSummaryDefinition();
      }
    }

    /// <summary>
    /// This yields three fresh AX definitions on each enumeration.
    /// </summary>
    public static IEnumerable<IDynamicsAxDataSourceSettingsSummaryDefinition> AxUpgraders
    {
      get
      {
        yield return new DynamicsAx5SettingSummaryDefinition();
        yield return new DynamicsAx6SettingSummaryDefinition();
        yield return new DynamicsAx7SettingSummaryDefinition();
      }
    }
  }
}
