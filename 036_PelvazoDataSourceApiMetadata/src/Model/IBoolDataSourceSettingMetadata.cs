/*
 * Metadata for a boolean setting, adding its default value.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public interface IBoolDataSourceSettingMetadata: IDataSourceSettingMetadata
    {
        bool DefaultValue { get; }
    }
}
