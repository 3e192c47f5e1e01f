/*
 * Setting metadata for file input: the keys of its file paths, the allowed extensions, and flags
 * for sensitivity and whether it may be left empty.
 */
using System.Collections.Generic;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public class FileDataSourceSettingMetadata : DataSourceSettingMetadata, IFileDataSourceSettingMetadata
    {
        /// <summary>
        /// Parameter order differs from property order: isSensitive and canBeEmpty come between the
        /// two lists.
        /// </summary>
        public FileDataSourceSettingMetadata(CommonDataSourceSettingDefinition setting, IReadOnlyList<string> filePathKeys, bool isSensitive, bool canBeEmpty, IReadOnlyList<string> supportedExtensions)
            : base(setting)
        {
            FilePathKeys = filePathKeys;
            SupportedExtensions = supportedExtensions;
            IsSensitive = isSensitive;
            CanBeEmpty = canBeEmpty;
        }

        public IReadOnlyList<string> FilePathKeys { get; }
        public IReadOnlyList<string> SupportedExtensions { get; }
        public bool IsSensitive { get; }
        public bool CanBeEmpty { get; }
        /// <summary>
        /// Routes to the visitor's file overload, as the other setting classes here do for their
        /// own types.
        /// </summary>
        public override T Accept<T>(IDataSourceSettingMetadataVisitor<T> metadataVisitor)
        {
            return metadataVisitor.Visit(this);
        }
    }
}
