/*
 * A file setting with lists of file path keys and supported extensions, plus flags for sensitivity
 * and for allowing an empty value.
 */
using System.Collections.Generic;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IFileDataSourceSettingMetadata: IDataSourceSettingMetadata
    {
        IReadOnlyList<string> FilePathKeys { get; }
        IReadOnlyList<string> SupportedExtensions { get; }
        bool IsSensitive { get; }
        bool CanBeEmpty { get; }
    }
}
