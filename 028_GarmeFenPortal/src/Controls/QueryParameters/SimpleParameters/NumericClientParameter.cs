/*
 * Base for number editors that carry a value with its range and integer flag. When the value is
 * written back, it converts that double to the field's input type.
 */
using System;
using Pelvazo.Attributes;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls.QueryParameters.SimpleParameters
{
    public abstract class NumericClientParameter : ClientParameter
    {
        [ForXmlSerializationOnly]
        protected NumericClientParameter()
        {
        }

        protected NumericClientParameter(Guid templateInstanceId, string fieldKey, string caption, string description, double number, double minimum, double maximum, bool integerOnly) : base(templateInstanceId, fieldKey, caption, description)
        {
            Number = number;
            Minimum = minimum;
            Maximum = maximum;
            IntegerOnly = integerOnly;
        }

        public double Minimum { get; set; }

        public double Maximum { get; set; }

        public double Number { get; set; }

        public bool IntegerOnly { get; set; }

        public override void SetValue(TypedTemplateInstance templateInstance)
        {
            object value;
            // The field is looked up by key again at write time, so its current input type decides
            // the conversion.
            switch (templateInstance.GetFieldOrClosestMatch(FieldKey).UserInputFieldType)
            {
                case UserInputType.Integer:
                    // The cast truncates toward zero, so 3.7 becomes 3.
                    value = (long)Number;
                    break;
                case UserInputType.UnsignedInteger:
                    value = (ulong)Number;
                    break;
                case UserInputType.Double:
                    value = Number;
                    break;
                case UserInputType.Currency:
                    value = (decimal)Number;
                    break;
                case UserInputType.Percentage:
                    // Percentages are edited as whole numbers and stored as fractions: 25 becomes
                    // 0.25.
                    value = Number / 100;
                    break;
                default:
                    // Any other input type, such as String, throws.
                    throw new InvalidOperationException("Unhandled UserInputFieldType.");
            }
            templateInstance.SetInstanceValue(FieldKey, value);
        }
    }
}
