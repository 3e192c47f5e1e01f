/*
 * Metadata for one data source setting: key, value type, an optional disabled condition, and
 * whether it affects OAuth.
 */
using Pelvazo.Attributes;
using Pelvazo.Collections;

namespace ObmeDor.UI.Models.DataSource
{
    [UsedInTypeScript]
    public interface IDataSourceSettingMetadataViewModel
    {
        string Key { get; }
        DataSourceSettingType Type { get; }
        Maybe<DisabledOnExpressionViewModel> DisabledCondition { get; }
        bool AffectsOAuth { get; }
    }
}
