/*
 * Adds a tooltip key to the long setting metadata, plus a second Accept for the UI visitor
 * interface.
 */
using Pelvazo.DataSource.Api.Common;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public class LongDataSourceUISettingMetadata : LongDataSourceSettingMetadata, ILongDataSourceUISettingMetadata
    {
        public string TooltipKey { get; }

        public LongDataSourceUISettingMetadata(CommonDataSourceSettingDefinition setting, long defaultValue, string tooltip, DataSourceLongSettingValueBounds acceptableRange) : base(setting, defaultValue, acceptableRange)
        {
            TooltipKey = tooltip;
        }
        
        /// <summary>
        /// This overloads the inherited Accept instead of overriding it, because the visitor type
        /// differs. The visitor passed in decides which one runs.
        /// </summary>
        public T Accept<T>(IDataSourceUISettingVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
