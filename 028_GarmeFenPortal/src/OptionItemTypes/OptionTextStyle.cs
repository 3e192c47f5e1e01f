using System;

namespace GarmeFen.Portal.OptionItemTypes
{
    /// <summary>
    /// Marks a text property with the style its text is shown in (ExportTypeDefinition.Description:
    /// simple text with the icon).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class OptionTextStyle : Attribute
    {
        public enum TextStyles
        {
            Simple,
            SimpleWithIcon
        }

        public OptionTextStyle(TextStyles style)
        {
            Style = style;
        }

        public TextStyles Style { get; }
    }
}
