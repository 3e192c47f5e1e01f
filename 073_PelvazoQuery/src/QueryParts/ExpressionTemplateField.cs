/*
 * Describes one fillable field of an expression template: its labels, field kind, user-input type,
 * default value and list of choice items, plus assorted flags. Two static checks work on field
 * types rather than on an instance. AllowsDefaultField says whether a field type may carry a
 * default at all, and its string overload parses the enum name first. IsValidDefaultField parses
 * the default text for the types that have parsing rules and defers to AllowsDefaultField for
 * every other type.
 */
using GarmeFen.Core.Localization;

namespace Pelvazo.Query.QueryParts
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using GarmeFen.Core.Cultures;
    using Pelvazo.Exceptions;
    using Pelvazo.Security;
    using Pelvazo.Serialization;

    [Serializable]
    [PreviousTypeName("Pelvazo.Olap.Query.ExpressionTemplateField, GarmeFen.Resources")]
    [PreviousTypeName("Pelvazo.Query.QueryParts.ExpressionTemplates.ExpressionTemplateField, Pelvazo.Query")]
    public class ExpressionTemplateField
    {
        public LocalizableString Name { get; set; }

        public LocalizableString Description { get; set; }

        public LocalizableString ExtendedDescription { get; set; }

        public FieldType FieldType { get; set; }

        public bool Optional { get; set; }

        public bool Advanced { get; set; }

        public UserInputType UserInputFieldType { get; set; }

        public bool SuppressTemplateField { get; set; }

        public LocalizableString GeneratedUserInputFieldName { get; set; }

        public int MaximumGeneratedFields { get; set; }

        public string DimensionType { get; set; }

        public bool ContextTimeMember { get; set; }

        public bool DrillThroughOverrideSet { get; set; }

        public bool SingleDimensionality { get; set; }

        public bool DefaultToQueryMeasureGroups { get; set; }

        public SerializableUnknownType<object> DefaultValue { get; set; }

        public int SortOrder { get; set; }

        /// <summary>
        /// Created with the instance and exposed without a setter, so items are added to this list
        /// in place and it is never replaced.
        /// </summary>
        private List<Item> _fieldItems = new List<Item>();

        public List<Item> FieldItems
        {
            get { return _fieldItems; }
        }

        public bool CalculationProperty { get; set; }

        public bool FormattingProperty { get; set; }

        public string PropertyName { get; set; }

        public bool QuotedProperty { get; set; }

        public ExpressionTemplateField()
        {
        }

        /// <summary>
        /// Enum.Parse is case-sensitive here. It throws for text that is not a FieldType member
        /// name, and it throws ArgumentNullException for null.
        /// </summary>
        public static bool AllowsDefaultField(string fieldTypeName)
        {
            return AllowsDefaultField((FieldType) Enum.Parse(typeof(FieldType), fieldTypeName));
        }

        /// <summary>
        /// True for eight field types. UserInput and CheckBox are not in the list;
        /// IsValidDefaultField parses their values before it ever reaches this check.
        /// </summary>
        public static bool AllowsDefaultField(FieldType fieldType)
        {
            return fieldType == FieldType.QueryMeasureSelector ||
                   fieldType == FieldType.GeneratedUserInput ||
                   fieldType == FieldType.SingleDirectionalGeneratedSet ||
                   fieldType == FieldType.GeneratedSet ||
                   fieldType == FieldType.SingleDirectionalGeneratedUserInput ||
                   fieldType == FieldType.CalculatedMember ||
                   fieldType == FieldType.MultipleMeasureGroups ||
                   fieldType == FieldType.SingleMeasureGroup;
        }

        /// <summary>
        /// Defaults for UserInput, GeneratedUserInput and CheckBox must parse as their type. Any
        /// other field type passes or fails by AllowsDefaultField alone, whatever defaultValue
        /// holds.
        /// </summary>
        public static bool IsValidDefaultField(FieldType fieldType, UserInputType inputType, string defaultValue)
        {
            if (fieldType == FieldType.UserInput)
            {
                switch (inputType)
                {
                    // Any text is accepted, null included.
                    case UserInputType.String:
                        return true;

                    // int.TryParse without a provider uses the current thread culture, so "42"
                    // passes and "4.2" fails.
                    case UserInputType.Integer:
                        int resultInt;
                        return int.TryParse(defaultValue, out resultInt);

                    case UserInputType.UnsignedInteger:
                        ulong resultUInt;
                        return (ulong.TryParse(defaultValue, out resultUInt)) && (resultUInt >= 0);

                    // Currency style admits a currency symbol, thousands separators, a decimal
                    // point and parentheses for negatives, all as defined by
                    // CurrentCultures.Formatting.
                    case UserInputType.Currency:
                        double resultCurrency;
                        return double.TryParse(defaultValue, NumberStyles.Currency,
                            CurrentCultures.Formatting, out resultCurrency);

                    // Every remaining input type is parsed as a general number, which allows
                    // thousands separators and a decimal point. For example, "1,234.5" passes
                    // under a culture that groups with commas and uses a point for decimals.
                    default:
                        double resultDouble;
                        return double.TryParse(defaultValue, NumberStyles.Number, CurrentCultures.Formatting,
                            out resultDouble);
                }
            }

            // Generated user input needs an integer default, for example "3".
            if (fieldType == FieldType.GeneratedUserInput)
            {
                int resultInt;
                return int.TryParse(defaultValue, out resultInt);
            }

            // bool.TryParse accepts "true" or "false" in any letter case, so "1" or "yes" fail.
            if (fieldType == FieldType.CheckBox)
            {
                bool resultBool;
                return bool.TryParse(defaultValue, out resultBool);
            }

            // Reached for every type other than the three above; the value itself is not examined.
            return AllowsDefaultField(fieldType);
        }

        /// <summary>
        /// Returns true if this field is a UserInput that allows only numeric values .
        /// </summary>
        public bool IsNumericUserInput
        {
            // Currency and every other non-String input type count as numeric.
            get { return FieldType == FieldType.UserInput && UserInputFieldType != UserInputType.String; }
        }
    }
}
