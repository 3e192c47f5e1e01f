/*
 * The long form of an optioned setting, with the same default, caption, off-list and
 * initialize-strategy members as the character form.
 */
using Pelvazo.Collections;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IOptionedLongDataSourceSettingMetadata: IOptionedDataSourceSettingMetadata<long>, IDataSourceSettingMetadata
    {
        long DefaultValue { get; }
        string DefaultCaption { get; }
        bool AllowValueNotFromList { get; }
        OptionedSettingInitializeStrategy InitializeStrategy { get; }
    }
}
