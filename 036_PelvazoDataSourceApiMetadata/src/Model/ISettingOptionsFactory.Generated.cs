/*
 * Builds the options for a setting key. TOption must be a non-nullable type argument.
 */
using Pelvazo.Utilities;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface ISettingOptionsFactory<TOption>
        where TOption: notnull
    {
        ISettingOptions<TOption> Create(string key);
    }
}
