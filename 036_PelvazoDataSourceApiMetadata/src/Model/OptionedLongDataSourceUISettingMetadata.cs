/*
 * Adds a tooltip key to the optioned long setting and passes every other argument straight to the
 * base constructor.
 */
using Pelvazo.DataSource.Api.Common;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public class OptionedLongDataSourceUISettingMetadata : OptionedLongDataSourceSettingMetadata, IOptionedLongDataSourceUISettingMetadata
    {
        public OptionedLongDataSourceUISettingMetadata(CommonDataSourceSettingDefinition setting, ISettingOptionsFactory<long> options, long defaultValue,
            string defaultCaption, bool allowValueNotFromList, string tooltip, OptionedSettingInitializeStrategy initializeStrategy) : base(setting, options, 
            defaultValue, defaultCaption, allowValueNotFromList, initializeStrategy)
        {
            TooltipKey = tooltip;
        }

        public string TooltipKey { get; }
        
        /// <summary>
        /// This overloads the inherited Accept for a different visitor interface, so both can be
        /// called on the same instance.
        /// </summary>
        public T Accept<T>(IDataSourceUISettingVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
