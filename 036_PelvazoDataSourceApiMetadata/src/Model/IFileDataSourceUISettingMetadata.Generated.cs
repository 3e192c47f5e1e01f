namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IFileDataSourceUISettingMetadata : IFileDataSourceSettingMetadata, IDataSourceSettingMetadata, IDataSourceUISettingMetadata
    {
    }
}
