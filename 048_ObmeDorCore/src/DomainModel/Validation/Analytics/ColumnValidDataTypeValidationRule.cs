/*
 * Fails when a column used for cube attributes or measures has a data type that the injected judge
 * rejects for cube columns.
 */
using System;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    internal class ColumnValidDataTypeValidationRule : IValidationRule
    {
        private readonly IIsDataTypeSupportedInCubeColumnJudge _isDataTypeSupportedInCubeColumnJudge;

        internal ColumnValidDataTypeValidationRule(IValidationContext validationContext, IIsDataTypeSupportedInCubeColumnJudge isDataTypeSupportedInCubeColumnJudge)
        {
            ValidationContext = validationContext;
            _isDataTypeSupportedInCubeColumnJudge = isDataTypeSupportedInCubeColumnJudge;
        }

        public Enum Code => ValidationCode.ColumnIsInvalidDataType;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.ColumnWithAnalytics.Name.Display)
                                                      .Add(ValidationContext.ColumnWithAnalytics.DataType.FriendlyName);

        public bool? Validate()
        {
            var columnWithAnalytics = ValidationContext.ColumnWithAnalytics;
            // Runs only when the pipeline's dimension analytics is enabled, even for measure
            // columns. Otherwise it returns null.
            if (!ValidationContext.Pipeline.Analytics.DimensionAnalytics.Enabled) return null;
            // A column with neither attribute nor measure analytics enabled is skipped.
            if (!columnWithAnalytics.AttributeAnalytics.Enabled && !columnWithAnalytics.MeasureAnalytics.Enabled) return null;

            // The judge makes the type decision. With IsDataTypeSupportedInCubeColumnJudge, a
            // binary column returns false.
            return _isDataTypeSupportedInCubeColumnJudge.IsValidDataType(columnWithAnalytics.DataType);
        }
    }
}
