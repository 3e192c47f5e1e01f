namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IOptionedLongDataSourceUISettingMetadata : IOptionedLongDataSourceSettingMetadata, IOptionedDataSourceSettingMetadata<long>, IDataSourceSettingMetadata, IDataSourceUISettingMetadata
    {
    }
}
