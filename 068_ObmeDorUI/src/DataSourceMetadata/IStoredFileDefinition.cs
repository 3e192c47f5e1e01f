/*
 * Describes a stored file setting: the key for its location, the keys for its paths, the allowed
 * extensions, and flags for connection, table and sensitivity impact.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources.Blobs;

namespace ObmeDor.UI.DataSourceMetadata;

public interface IStoredFileDefinition {
    string FileLocationKey { get; }
    IEnumerable<string> FilePathKeys { get; }
    IEnumerable<FileExtension> SupportedExtensions { get; }
    bool AffectsConnection { get; }
    bool AffectsTables { get; }
    bool IsSensitive { get; }
}
