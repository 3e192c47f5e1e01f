/*
 * Adds a placeholder, a tooltip key and a control type to the string setting, plus an Accept for
 * the UI visitor.
 */
using Pelvazo.DataSource.Api.Common;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public class StringDataSourceUISettingMetadata : StringDataSourceSettingMetadata, IStringDataSourceUISettingMetadata
    {
        public string Placeholder { get; }
        public string TooltipKey { get; }
        public StringSettingControl ControlType { get; }

        /// <summary>
        /// The UI-only arguments come between defaultValue and canBeEmpty, so this order differs
        /// from that of the base constructor it forwards to.
        /// </summary>
        public StringDataSourceUISettingMetadata(CommonDataSourceSettingDefinition setting, string defaultValue, string tooltip, string placeholder, 
            StringSettingControl controlType, bool canBeEmpty, bool isSensitive, string requiredSubstring, 
            bool isUserNameWithDomain) : base(setting, defaultValue, canBeEmpty, isSensitive, requiredSubstring, isUserNameWithDomain)
        {
            Placeholder = placeholder;
            TooltipKey = tooltip;
            ControlType = controlType;
        }

        /// <summary>
        /// This overloads the inherited Accept rather than overriding it.
        /// </summary>
        public T Accept<T>(IDataSourceUISettingVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
