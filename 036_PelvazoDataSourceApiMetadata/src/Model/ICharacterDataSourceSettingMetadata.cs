/*
 * Metadata for a character setting, adding its default value.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public interface ICharacterDataSourceSettingMetadata: IDataSourceSettingMetadata
    {
        char DefaultValue { get; }
    }
}
