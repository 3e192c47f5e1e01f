/*
 * An enum setting is an optioned string setting that also carries a default value and its caption.
 */
using Pelvazo.Collections;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IEnumDataSourceSettingMetadata: IOptionedDataSourceSettingMetadata<string>, IDataSourceSettingMetadata
    {
        string DefaultValue { get; }
        string DefaultCaption { get; }
    }
}
