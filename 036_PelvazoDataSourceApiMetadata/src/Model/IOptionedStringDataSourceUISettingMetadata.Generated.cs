/*
 * The UI form of an optioned string setting, which adds only a placeholder string.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IOptionedStringDataSourceUISettingMetadata : IOptionedStringDataSourceSettingMetadata, IOptionedDataSourceSettingMetadata<string>, IDataSourceSettingMetadata, IDataSourceUISettingMetadata
    {
        string Placeholder { get; }
    }
}
