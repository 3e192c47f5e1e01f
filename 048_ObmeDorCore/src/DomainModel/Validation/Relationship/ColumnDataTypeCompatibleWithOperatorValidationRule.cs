/*
 * Rejects a string operator applied to a column whose data type is not a string type. The column
 * is resolved from the given reference against the supplied schema. The operator is read from the
 * clause in the validation context rather than passed in, so the same rule serves either side of
 * the clause.
 */
using System;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    internal class ColumnDataTypeCompatibleWithOperatorValidationRule : IValidationRule
    {
        private readonly IColumnReference _columnReference;
        private readonly IPipelineTableSchema _schema;

        public ColumnDataTypeCompatibleWithOperatorValidationRule(
            IValidationContext validationContext,
            IColumnReference columnReference,
            IPipelineTableSchema schema)
        {
            _columnReference = columnReference;
            _schema = schema;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.ColumnDataTypeIncompatibleWithOperator;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(
                    Column.Safe(c => c.Name.Display))
                .Add(Column.Safe(c => c.DataType.FriendlyName))
                .Add(Operator.GetLocalized());

        /// <summary>
        /// Read from the context on each access, so it reflects the clause's current operator.
        /// </summary>
        private OperatorType Operator => ValidationContext.RelationshipClause.Operator;

        public Boolean? Validate()
        {
            if (Column == null)
                return null;

            // Passes when the operator is not a string operator or the column's type is
            // StringDataType. For example, a string operator against a non-string column yields
            // false, while any non-string operator yields true whatever the column type.
            return Operator.IsStringOperator() == false || Column.DataType is StringDataType;
        }

        private IColumn Column => _columnReference.Resolve(_schema);
    }
}
