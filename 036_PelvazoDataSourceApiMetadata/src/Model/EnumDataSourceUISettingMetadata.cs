/*
 * Enum setting metadata extended with a tooltip key and the control type used to show it,
 * reachable by both settings visitors and UI visitors.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public class EnumDataSourceUISettingMetadata : EnumDataSourceSettingMetadata, IEnumDataSourceUISettingMetadata
    {
        public EnumDataSourceUISettingMetadata(CommonDataSourceSettingDefinition setting, ISettingOptionsFactory<string> options, string defaultValue, string defaultCaption, string tooltip, EnumSettingControl controlType)
            : base(setting, options, defaultValue, defaultCaption)
        {
            TooltipKey = tooltip;
            ControlType = controlType;
        }

        public string TooltipKey { get; }
        public EnumSettingControl ControlType { get; }
        /// <summary>
        /// Passing this picks the visitor's enum UI overload; the inherited Accept still serves
        /// settings visitors.
        /// </summary>
        public T Accept<T>(IDataSourceUISettingVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
