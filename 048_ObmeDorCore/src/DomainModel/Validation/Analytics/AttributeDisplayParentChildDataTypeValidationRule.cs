/*
 * Checks that a column displayed as a parent-child hierarchy attribute has the same data type as
 * the pipeline's primary key column among the cube key columns. Validate finds that key column,
 * stores it in _logicalKeyColumn and compares the two types. MessageArguments reads the stored
 * column, so it is only meaningful after a Validate call that reached the comparison and returned
 * false.
 */
using System;
using System.Linq;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    internal class AttributeDisplayParentChildDataTypeValidationRule : IValidationRule
    {
        private readonly IPipelineTableSchema _pipelineSchema;
        /// <summary>
        /// Set only by Validate. It stays null when Validate returns before the lookup or finds no
        /// matching key column.
        /// </summary>
        private IColumn? _logicalKeyColumn;

        public AttributeDisplayParentChildDataTypeValidationRule(IValidationContext validationContext, IPipelineTableSchema pipelineSchema)
        {
            _pipelineSchema = pipelineSchema;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.AttributeDisplayParentChildDataTypeMismatch;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.ColumnWithAnalytics.Name.Display)
                                                      .Add(ValidationContext.ColumnWithAnalytics.DataType.FriendlyName)
                                                      .Add(_logicalKeyColumn!.Name.Display)
                                                      .Add(_logicalKeyColumn.DataType.FriendlyName);
        public bool? Validate()
        {
            var attributeAnalytics = ValidationContext.ColumnWithAnalytics.AttributeAnalytics;
            // Only parent-child hierarchy attributes on an enabled dimension are checked. Every
            // other case returns null.
            if (!ValidationContext.Pipeline.Analytics.DimensionEnabled || !attributeAnalytics.Enabled || attributeAnalytics.AttributeDisplayType != AttributeDisplayType.ParentChildHierarchy) return null;

            _logicalKeyColumn = GetKeyAttributeKeyColumnToCompare();
            // With no matching key column there is nothing to compare, so the rule is treated as
            // not applicable rather than failed.
            if (_logicalKeyColumn == null) return null;

            return _logicalKeyColumn.DataType.TypeEquals(ValidationContext.ColumnWithAnalytics.DataType);
        }

        private IColumn? GetKeyAttributeKeyColumnToCompare()
        {
            var keyColumns = ValidationContext.Pipeline.CubeKeyColumns(_pipelineSchema);
            var primaryKeyColumnId = ValidationContext.Pipeline.Analytics.PrimaryKeyColumnId;

            // Returns the first cube key column whose Id equals the primary key column id, or null
            // when no column matches.
            return keyColumns.FirstOrDefault(c => c.Id.Equals(primaryKeyColumnId));
        }
    }
}
