namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface ILongDataSourceUISettingMetadata : ILongDataSourceSettingMetadata, IDataSourceSettingMetadata, IDataSourceUISettingMetadata
    {
    }
}
