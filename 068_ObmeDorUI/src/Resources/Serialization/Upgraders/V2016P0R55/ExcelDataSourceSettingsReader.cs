/*
 * Marks only the Lcid setting of the Excel data source for wrapping in a caption option when
 * serialized models move from V2016P0R54 to V2016P0R55.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R55
{
    public class ExcelDataSourceSettingsReader : IDictionaryDataSourceSettingsReader
    {
        public string DataSourceTypeName => "ObmeDor.DataSource.Excel.ExcelDataSource, ObmeDor.DataSource.Excel";

        public global::System.Version FromVersion => ObmeDor.Core.LegacyModellerVersion.V2016P0R54;

        public global::System.Version ToVersion => ObmeDor.Core.LegacyModellerVersion.V2016P0R55;

        public IEnumerable<string> SettingsToUpgrade => new[] { "Lcid" };
    }
}
