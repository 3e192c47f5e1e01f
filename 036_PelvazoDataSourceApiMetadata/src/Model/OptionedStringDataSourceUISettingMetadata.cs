/*
 * Adds a placeholder and a tooltip key to the optioned string setting, plus an Accept that takes
 * the UI visitor.
 */
using Pelvazo.DataSource.Api.Common;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public class OptionedStringDataSourceUISettingMetadata : OptionedStringDataSourceSettingMetadata, IOptionedStringDataSourceUISettingMetadata
    {
        public string Placeholder { get; }
        public string TooltipKey { get; }

        /// <summary>
        /// Tooltip and placeholder come between defaultCaption and canBeEmpty. Both are strings, so
        /// callers passing them by position must follow this order or the values end up swapped.
        /// </summary>
        public OptionedStringDataSourceUISettingMetadata(CommonDataSourceSettingDefinition setting, ISettingOptionsFactory<string> options, string defaultValue, 
            string defaultCaption, string tooltip, string placeholder, bool canBeEmpty, bool allowValueNotFromList, OptionedSettingInitializeStrategy initializeStrategy) : 
                base(setting, options, defaultValue, defaultCaption, canBeEmpty, allowValueNotFromList, initializeStrategy)
        {
            Placeholder = placeholder;
            TooltipKey = tooltip;
        }
        
        public T Accept<T>(IDataSourceUISettingVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
