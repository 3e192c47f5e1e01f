namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface ICharacterDataSourceUISettingMetadata : ICharacterDataSourceSettingMetadata, IDataSourceSettingMetadata, IDataSourceUISettingMetadata
    {
    }
}
