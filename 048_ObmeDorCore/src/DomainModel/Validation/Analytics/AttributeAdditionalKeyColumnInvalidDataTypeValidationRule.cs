/*
 * Checks one attribute's additional key column against the cube data type judge and reports an
 * error coded AttributeAdditionalKeyColumnIsInvalidDataType when the judge rejects its type.
 * Validate returns null unless both analytics switches are on and the reference resolves in the
 * given schema; otherwise it returns the judge's answer.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    /// <summary>
    /// Fails when an attribute's additional key column has a data type a cube column can't hold.
    /// A missing column is left to <see cref="AttributeAdditionalKeyColumnMissingValidationRule"/>.
    /// </summary>
    internal class AttributeAdditionalKeyColumnInvalidDataTypeValidationRule : IValidationRule
    {
        private readonly ILocalColumnReference _additionalKeyColumnReference;
        private readonly IIsDataTypeSupportedInCubeColumnJudge _isDataTypeSupportedInCubeColumnJudge;
        private readonly IPipelineTableSchema _schema;

        public AttributeAdditionalKeyColumnInvalidDataTypeValidationRule(
            IValidationContext validationContext,
            ILocalColumnReference additionalKeyColumnReference,
            IIsDataTypeSupportedInCubeColumnJudge isDataTypeSupportedInCubeColumnJudge,
            IPipelineTableSchema schema)
        {
            _additionalKeyColumnReference = additionalKeyColumnReference;
            _isDataTypeSupportedInCubeColumnJudge = isDataTypeSupportedInCubeColumnJudge;
            _schema = schema;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.AttributeAdditionalKeyColumnIsInvalidDataType;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        /// <summary>
        /// Built anew on each read, in this order: column display name, key column name, then the
        /// pipeline's default-culture display name.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.ColumnWithAnalytics.Name.Display.Value)
                                                      .Add(_additionalKeyColumnReference.Name.Value)
                                                      .Add(ValidationContext.Pipeline.Name.Display.DefaultCultureValue);

        public bool? Validate()
        {
            // Both the pipeline's dimension analytics and the column's attribute analytics must be
            // enabled; with either off, the rule doesn't apply.
            if (!ValidationContext.Pipeline.Analytics.DimensionAnalytics.Enabled || !ValidationContext.ColumnWithAnalytics.AttributeAnalytics.Enabled)
                return null;

            var column = _additionalKeyColumnReference.Resolve(_schema);
            if (column is null)
                return null;

            // The judge's answer is the result: true passes, and false fails at Error severity.
            return _isDataTypeSupportedInCubeColumnJudge.IsValidDataType(column.DataType);
        }
    }
}
