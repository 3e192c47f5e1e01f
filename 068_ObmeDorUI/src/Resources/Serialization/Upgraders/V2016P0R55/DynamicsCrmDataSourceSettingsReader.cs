/*
 * Marks the CaptionLanguage setting of the DynamicsCrm data source, whose type name sits under
 * ObmeDor.DataSources, for the caption-option rewrite from V2016P0R54 to V2016P0R55.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R55
{
    public class DynamicsCrmDataSourceSettingsReader : IDictionaryDataSourceSettingsReader
    {
        public string DataSourceTypeName
            => "ObmeDor.DataSources.DynamicsCrm.DynamicsCrmDataSource, ObmeDor.DataSources.DynamicsCrm";

        public global::System.Version FromVersion => ObmeDor.Core.LegacyModellerVersion.V2016P0R54;

        public global::System.Version ToVersion => ObmeDor.Core.LegacyModellerVersion.V2016P0R55;

        public IEnumerable<string> SettingsToUpgrade => new[] { "CaptionLanguage" };
    }
}
