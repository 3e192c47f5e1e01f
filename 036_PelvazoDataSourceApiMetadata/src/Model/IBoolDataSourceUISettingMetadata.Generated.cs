namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IBoolDataSourceUISettingMetadata : IBoolDataSourceSettingMetadata, IDataSourceSettingMetadata, IDataSourceUISettingMetadata
    {
    }
}
