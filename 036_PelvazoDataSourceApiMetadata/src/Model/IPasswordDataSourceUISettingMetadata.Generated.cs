namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IPasswordDataSourceUISettingMetadata : IPasswordDataSourceSettingMetadata, IDataSourceSettingMetadata, IDataSourceUISettingMetadata
    {
    }
}
