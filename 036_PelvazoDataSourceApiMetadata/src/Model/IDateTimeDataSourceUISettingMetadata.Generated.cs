namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IDateTimeDataSourceUISettingMetadata : IDateTimeDataSourceSettingMetadata, IDataSourceSettingMetadata, IDataSourceUISettingMetadata
    {
    }
}
