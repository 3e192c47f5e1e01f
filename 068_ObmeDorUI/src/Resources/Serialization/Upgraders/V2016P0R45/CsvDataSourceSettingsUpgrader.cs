using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R45
{
  public class CsvDataSourceSettingsUpgrader : ITypedPropertiesDataSourceSettingsReader, ITypedPropertiesToDictionaryDataSourceSettingsProvider
  {
    public string DataSourceTypeName => "ObmeDor.DataSource.Csv.CsvDataSource, ObmeDor.DataSource.Csv";

    public Version FromVersion => LegacyModellerVersion.V2016P0R44;

    public Version ToVersion => LegacyModellerVersion.V2016P0R45;

    public IEnumerable<DataSourceSetting> GetSettings(IReadOnlyList<JsonObject> typeProperties, IUpgradeMessageLogger logger)
    {
      // ConnectionInfo is required here: if it is missing or repeated, Single throws and the CSV
      // source cannot be upgraded.
      var connectionInfo = typeProperties.Single(t => t.ValueAs<string>("Key") == "ConnectionInfo").ValueAs<JsonObject>("Value");
      yield return new DataSourceSetting(nameof(CsvConnectionInfo.FileLocation), connectionInfo.SafeValueAs<string>(nameof(CsvConnectionInfo.FileLocation)));
      yield return new DataSourceSetting(nameof(CsvConnectionInfo.UserName), connectionInfo.SafeValueAs<string>(nameof(CsvConnectionInfo.UserName)));
      // The password stays encrypted; a Password object without EncryptedValue gives null, but a
      // missing Password object is not tolerated.
      yield return new DataSourceSetting(nameof(CsvConnectionInfo.Password), connectionInfo.ValueAs<JsonObject>(nameof(CsvConnectionInfo.Password)).SafeValueAs<string>(nameof(TypeValue.EncryptedValue)));
      // Only SkipRows is read tolerantly; Lcid, FirstRowIsHeaders, FilesFilter, SingleTable,
      // Delimiter, Quote, Escape and Comment are read with ValueAs.
      yield return new DataSourceSetting(nameof(CsvConnectionInfo.Lcid), connectionInfo.ValueAs<int>(nameof(CsvConnectionInfo.Lcid)));
      yield return new DataSourceSetting(nameof(CsvConnectionInfo.FirstRowIsHeaders), connectionInfo.ValueAs<bool>(nameof(CsvConnectionInfo.FirstRowIsHeaders)));
      yield return new DataSourceSetting(nameof(CsvConnectionInfo.SkipRows), connectionInfo.SafeValueAs<int>(nameof(CsvConnectionInfo.SkipRows)));
      yield return new DataSourceSetting(nameof(CsvConnectionInfo.FilesFilter), connectionInfo.ValueAs<string>(nameof(CsvConnectionInfo.FilesFilter)));
      yield return new DataSourceSetting(nameof(CsvConnectionInfo.SingleTable), connectionInfo.ValueAs<bool>(nameof(CsvConnectionInfo.SingleTable)));
      yield return new DataSourceSetting(nameof(CsvConnectionInfo.Delimiter), connectionInfo.ValueAs<string>(nameof(CsvConnectionInfo.Delimiter)));
      yield return new DataSourceSetting(nameof(CsvConnectionInfo.Quote), connectionInfo.ValueAs<string>(nameof(CsvConnectionInfo.Quote)));
      yield return new DataSourceSetting(nameof(CsvConnectionInfo.Escape), connectionInfo.ValueAs<string>(nameof(CsvConnectionInfo.Escape)));
      yield return new DataSourceSetting(nameof(CsvConnectionInfo.Comment), connectionInfo.ValueAs<string>(nameof(CsvConnectionInfo.Comment)));
    }
  }
}
