/*
 * Settings shown on one DataSourceView; covariant TSetting lets a UI-setting group pass as a
 * base-setting group.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.DataSource
{
    [UsedInTypeScript]
    public interface IDataSourceSettingsGroupViewModel<out TSetting> where TSetting : IDataSourceSettingMetadataViewModel
    {
        IEnumerable<TSetting> Settings { get; }
        DataSourceView View { get; }
    }
}
