/*
 * A free-text string setting with a default value, flags for emptiness and sensitivity, a required
 * substring, and a user-name-with-domain flag.
 */
using System.Data.Common;
using Pelvazo.Collections;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IStringDataSourceSettingMetadata: IDataSourceSettingMetadata
    {
        string DefaultValue { get; }
        bool CanBeEmpty { get; }
        bool IsSensitive { get; }
        string RequiredSubstring { get; }
        bool IsUserNameWithDomain { get; }
    }
}
