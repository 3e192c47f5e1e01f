/*
 * Serves as the base for error-severity rules on loader filter clauses. When the clause uses a
 * string operator, the rule demands that the clause's column has the string source data type.
 * Subclasses supply only the code and message arguments.
 */
using ObmeDor.DataSource.DataTypes;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    internal abstract class LoaderClauseStringOperatorValidationRule : IValidationRule
    {
        private readonly ISourceSchema _schema;

        public abstract System.Enum Code { get; }
        public abstract IStringFormatArguments MessageArguments { get; }

        protected LoaderClauseStringOperatorValidationRule(IValidationContext validationContext, ISourceSchema schema)
        {
            _schema = schema;
            ValidationContext = validationContext;
        }

        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        public bool? Validate()
        {
            if (ValidationContext.LoaderFilterClause.ColumnName == null)
            {
                return null;
            }
            var column = _schema.GetColumn(ValidationContext.LoaderFilterClause.ColumnName);
            // A name that the schema cannot resolve also yields null rather than false, so this
            // rule reports nothing for an unknown column.
            if (column == null)
            {
                return null;
            }
            // The rule passes whenever the operator is not a string operator. Otherwise only a
            // column whose DataType is a StringSourceDataType passes.
            return !ValidationContext.LoaderFilterClause.Operator.IsStringOperator() || column.DataType is StringSourceDataType;
        }
    }
}
