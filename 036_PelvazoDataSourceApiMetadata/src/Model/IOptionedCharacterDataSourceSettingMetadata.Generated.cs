/*
 * A character setting chosen from options. It carries a default value and caption, a flag allowing
 * values outside the list, and an initialize strategy.
 */
using System.Data.Common;
using Pelvazo.Collections;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IOptionedCharacterDataSourceSettingMetadata : IOptionedDataSourceSettingMetadata<char>, IDataSourceSettingMetadata
    {
        char DefaultValue { get; }
        string DefaultCaption { get; }
        bool AllowValueNotFromList { get; }
        OptionedSettingInitializeStrategy InitializeStrategy { get; }
    }
}
