/*
 * Internal setting type enum for this upgrade step; the values are implicit and run from 0 in
 * declaration order.
 */
namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R08
{
    internal enum USettingType
    {
        String,
        Password,
        Character,
        Bool,
        File,
        Int,
        DateTime,
        Enum,
        StringList
    }
}
