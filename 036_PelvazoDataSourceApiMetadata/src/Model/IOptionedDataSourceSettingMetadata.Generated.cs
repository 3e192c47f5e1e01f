/*
 * The base for settings whose values come from an options source of type TOption.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IOptionedDataSourceSettingMetadata<TOption> : IDataSourceSettingMetadata
    {
        ISettingOptions<TOption> Options { get; }
    }
}
