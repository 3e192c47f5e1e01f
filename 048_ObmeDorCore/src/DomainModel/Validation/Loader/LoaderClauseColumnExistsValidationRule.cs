/*
 * Serves as the base for rules that check whether the column named by the context's loader filter
 * clause exists in the injected source schema. Subclasses supply the code, severity and message
 * arguments.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    internal abstract class LoaderClauseColumnExistsValidationRule : IValidationRule
    {
        private readonly ISourceSchema _schema;

        public abstract System.Enum Code { get; }
        public abstract Severity Severity { get; }
        public abstract IStringFormatArguments MessageArguments { get; }

        protected LoaderClauseColumnExistsValidationRule(IValidationContext validationContext, ISourceSchema schema)
        {
            _schema = schema;
            ValidationContext = validationContext;
        }

        public IValidationContext ValidationContext { get; }

        public bool? Validate()
        {
            // With no column name there is nothing to look up, so the result is null rather than
            // false.
            if (ValidationContext.LoaderFilterClause.ColumnName == null)
            {
                return null;
            }
            return _schema.HasColumn(ValidationContext.LoaderFilterClause.ColumnName);
        }
    }
}
