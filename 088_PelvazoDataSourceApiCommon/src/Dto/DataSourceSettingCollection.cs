using System.Collections.Generic;

namespace Pelvazo.DataSource.Api.Common.Dto
{
    /// <summary>
    /// The settings of a data source as they travel to and from the data-source process. Version is
    /// the settings version in text form, e.g. "2.1".
    /// </summary>
    public class DataSourceSettingCollection
    {
        public List<DataSourceSetting> Settings { get; set; } = new List<DataSourceSetting>();

        public string Version { get; set; }
    }
}
