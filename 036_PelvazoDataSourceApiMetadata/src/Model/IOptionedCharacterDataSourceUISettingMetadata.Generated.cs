namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IOptionedCharacterDataSourceUISettingMetadata : IOptionedCharacterDataSourceSettingMetadata, IOptionedDataSourceSettingMetadata<char>, IDataSourceSettingMetadata, IDataSourceUISettingMetadata
    {
    }
}
