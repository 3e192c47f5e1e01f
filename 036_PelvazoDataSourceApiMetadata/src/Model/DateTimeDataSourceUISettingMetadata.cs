/*
 * Date-time setting metadata extended with a tooltip key and a second visitor entry point for UI
 * visitors.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public class DateTimeDataSourceUISettingMetadata : DateTimeDataSourceSettingMetadata, IDateTimeDataSourceUISettingMetadata
    {
        public DateTimeDataSourceUISettingMetadata(CommonDataSourceSettingDefinition setting, string tooltip, int defaultYearOffset, int defaultMonth, int defaultDay)
            : base(setting, defaultYearOffset, defaultMonth, defaultDay)
        {
            TooltipKey = tooltip;
        }

        public string TooltipKey { get; }

        /// <summary>
        /// Overload beside the inherited settings-visitor Accept; passing this selects the
        /// visitor's date-time UI overload.
        /// </summary>
        public T Accept<T>(IDataSourceUISettingVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
