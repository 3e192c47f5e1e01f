/*
 * The text control style for string settings, tagged with TypeScriptEnum and a namespace string.
 */
using Pelvazo.Attributes;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    [TypeScriptEnum("ObmeDor.UI.DataSourceMetadata")]
    public enum StringSettingControl
    {
        SingleLine,
        MultiLine,
    }
}
