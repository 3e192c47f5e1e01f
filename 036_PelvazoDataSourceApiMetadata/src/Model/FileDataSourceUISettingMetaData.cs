/*
 * File setting metadata extended with a tooltip key, with an extra Accept so UI visitors can
 * dispatch on it.
 */
using System.Collections.Generic;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public class FileDataSourceUISettingMetadata : FileDataSourceSettingMetadata, IFileDataSourceUISettingMetadata
    {
        /// <summary>
        /// Tooltip comes third here but is not passed to the base constructor; the remaining
        /// arguments are forwarded in base order.
        /// </summary>
        public FileDataSourceUISettingMetadata(CommonDataSourceSettingDefinition setting, IReadOnlyList<string> filePathKeys, string tooltip, bool isSensitive, bool canBeEmpty, IReadOnlyList<string> supportedExtensions)
            : base(setting, filePathKeys, isSensitive, canBeEmpty, supportedExtensions)
        {
            TooltipKey = tooltip;
        }

        public string TooltipKey { get; }
        public T Accept<T>(IDataSourceUISettingVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
