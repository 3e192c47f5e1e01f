/*
 * A long-integer setting with a default value and an acceptable range of values.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface ILongDataSourceSettingMetadata : IDataSourceSettingMetadata
    {
        long DefaultValue { get; }
        DataSourceLongSettingValueBounds AcceptableRange { get; }
    }
}
