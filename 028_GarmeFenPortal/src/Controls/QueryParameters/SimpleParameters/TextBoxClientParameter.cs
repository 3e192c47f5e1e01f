/*
 * A free-text client parameter whose text is parsed back into the field's input type when it is
 * written to the template instance. Parsing uses the current formatting culture. Text that does
 * not parse makes the Parse call throw, so nothing is stored.
 */
using System;
using Pelvazo.Attributes;
using GarmeFen.Core.Cultures;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls.QueryParameters.SimpleParameters
{
    public class TextBoxClientParameter : ClientParameter
    {
        [ForXmlSerializationOnly]
        public TextBoxClientParameter()
        {
        }

        public TextBoxClientParameter(Guid templateInstanceId, string fieldKey, string caption, string description, string text) : base(templateInstanceId, fieldKey, caption, description)
        {
            Text = text;
        }

        public string Text { get; set; }

        public override string ClientType { get { return "TextBoxParameter"; } }

        public override void SetValue(TypedTemplateInstance templateInstance)
        {
            object value;
            // The input type is read from the field at write time. String stores the text
            // unchanged, and every other handled type parses it.
            switch (templateInstance.GetFieldOrClosestMatch(FieldKey).UserInputFieldType)
            {
                case UserInputType.String:
                    value = Text;
                    break;
                case UserInputType.Integer:
                    value = GetIntValue();
                    break;
                case UserInputType.UnsignedInteger:
                    value = GetUintValue();
                    break;
                case UserInputType.Double:
                    value = GetDoubleValue();
                    break;
                case UserInputType.Currency:
                    value = GetCurrencyValue();
                    break;
                case UserInputType.Percentage:
                    value = GetPercentageValue();
                    break;
                default:
                    // Any input type without a parser here throws.
                    throw new InvalidOperationException("Unhandled UserInputFieldType.");
            }
            templateInstance.SetInstanceValue(FieldKey, value);
        }

        private long GetIntValue()
        {
            return long.Parse(Text, CurrentCultures.Formatting);
        }

        private ulong GetUintValue()
        {
            return ulong.Parse(Text, CurrentCultures.Formatting);
        }

        private double GetDoubleValue()
        {
            return double.Parse(Text, CurrentCultures.Formatting);
        }

        private decimal GetCurrencyValue()
        {
            return decimal.Parse(Text, CurrentCultures.Formatting);
        }

        private double GetPercentageValue()
        {
            // Percent signs are trimmed from both ends before parsing, and the result is divided
            // by 100, so "25%" becomes 0.25.
            return double.Parse(Text.Trim('%'), CurrentCultures.Formatting) / 100;
        }
    }
}
