/*
 * Value kinds a data source setting can hold, from File (0) to StringList (8).
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.DataSource
{
    [TypeScriptEnum("Pelvazo")]
    public enum DataSourceSettingType
    {
        File,
        String,
        Password,
        Character,
        Bool,
        Long,
        DateTime,
        Enum,
        StringList
    }
}
