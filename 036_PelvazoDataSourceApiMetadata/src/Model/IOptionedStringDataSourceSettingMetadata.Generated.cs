/*
 * The string form of an optioned setting. Unlike the character and long forms, it also carries
 * CanBeEmpty next to the default, caption, off-list and initialize-strategy members.
 */
using Pelvazo.Collections;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IOptionedStringDataSourceSettingMetadata : IOptionedDataSourceSettingMetadata<string>, IDataSourceSettingMetadata
    {
        string DefaultValue { get; }
        string DefaultCaption { get; }
        bool CanBeEmpty { get; }
        bool AllowValueNotFromList { get; }
        OptionedSettingInitializeStrategy InitializeStrategy { get; }
    }
}
