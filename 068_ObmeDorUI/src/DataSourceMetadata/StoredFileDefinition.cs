/*
 * Adapts file setting metadata to IStoredFileDefinition, passing the flags through unchanged. The
 * setting's own key serves as the location key. FilePathKeys appends that key after the metadata's
 * file path keys, and extensions are wrapped as FileExtension values.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.Blobs;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.DataSourceMetadata
{
    public class StoredFileDefinition : IStoredFileDefinition
    {
        readonly IFileDataSourceSettingMetadata fileSettingMetadata;
        
        public StoredFileDefinition(IFileDataSourceSettingMetadata fileSettingMetadata)
        {
            this.fileSettingMetadata = fileSettingMetadata;
        }

        public string FileLocationKey => fileSettingMetadata.Key;
        /// <summary>
        /// For example, path keys "a", "b" and key "f" give "a", "b", "f". Both this and the
        /// extensions below are re-evaluated on each read.
        /// </summary>
        public IEnumerable<string> FilePathKeys => fileSettingMetadata.FilePathKeys.Concat(FileLocationKey.ToEnumerable());
        public IEnumerable<FileExtension> SupportedExtensions => fileSettingMetadata.SupportedExtensions.Select(e => new FileExtension(e));
        public bool AffectsConnection => fileSettingMetadata.AffectsConnection;
        public bool AffectsTables => fileSettingMetadata.AffectsTables;
        public bool IsSensitive => fileSettingMetadata.IsSensitive;
    }
}
