/*
 * Checks that the current loader filter clause names a column, and reports an error with no
 * message arguments when the clause's ColumnName is null.
 */
namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    internal class LoaderClauseHasColumnValidationRule : IValidationRule
    {
        public LoaderClauseHasColumnValidationRule(IValidationContext validationContext)
        {
            this.ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.SourceFilterClauseHasNoColumn;
        
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        public bool? Validate()
        {
            // Only null fails; an empty string passes here, unlike the value-column rule, which
            // also rejects empty names.
            return this.ValidationContext.LoaderFilterClause.ColumnName != null;
        }
    }
}
