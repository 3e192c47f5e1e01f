namespace Pelvazo.DataSource.Api.Metadata.Model
{
    /// <summary>
    /// A free list of strings; it adds nothing to the common setting members.
    /// </summary>
    public partial interface IStringListDataSourceSettingMetadata : IDataSourceSettingMetadata
    {
    }
}
