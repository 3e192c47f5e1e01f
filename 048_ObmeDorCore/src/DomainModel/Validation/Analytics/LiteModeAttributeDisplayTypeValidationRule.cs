/*
 * Forbids Hierarchy and ParentChildHierarchy display types for attributes when the pipeline's
 * dimension analytics runs in lite mode. The message carries the localized name of the attribute's
 * display type.
 */
using System;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Analytics;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    internal class LiteModeAttributeDisplayTypeValidationRule : IValidationRule
    {
        public LiteModeAttributeDisplayTypeValidationRule(IValidationContext validationContext)
        {
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.LiteModeAttributeDisplayTypeInvalid;

        public IValidationContext ValidationContext { get;  }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.ColumnWithAnalytics.AttributeAnalytics.AttributeDisplayType.GetLocalized());

        public bool? Validate()
        {
            var attributeAnalytics = ValidationContext.ColumnWithAnalytics.AttributeAnalytics;
            var dimensionAnalytics = ValidationContext.Pipeline.Analytics.DimensionAnalytics;

            // Skipped with null unless dimension analytics and the column's attribute analytics
            // are both enabled.
            if (!dimensionAnalytics.Enabled || !attributeAnalytics.Enabled) return null;

            // Outside lite mode every display type passes. In lite mode, a Hierarchy or
            // ParentChildHierarchy attribute fails and any other display type passes.
            return IsValidLiteModeAttributeDisplayType(attributeAnalytics) || !dimensionAnalytics.LiteMode;
        }
        
        private static bool IsValidLiteModeAttributeDisplayType(IAttributeAnalytics attributeAnalytics)
        {
            return attributeAnalytics.AttributeDisplayType != AttributeDisplayType.ParentChildHierarchy &&
                   attributeAnalytics.AttributeDisplayType != AttributeDisplayType.Hierarchy;
        }
    }
}
