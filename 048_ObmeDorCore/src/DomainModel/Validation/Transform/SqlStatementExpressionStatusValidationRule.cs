using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    /// <summary>
    /// Validation rule to check that a SQL statement expression has not indeterminate status.
    /// SQL Statement Expression Status Indeterminate
    /// </summary>
    internal class SqlStatementExpressionStatusValidationRule : IValidationRule
    {
        private readonly IHydratedSqlStatementSettings _settings;

        /// <summary>
        /// Initialises a new instance of the <see cref="SqlStatementExpressionStatusValidationRule" /> class.
        /// </summary>
        /// <param name="validationContext">Validation Context</param>
        /// <param name="sqlStatementSettings">Transformation Settings</param>
        public SqlStatementExpressionStatusValidationRule(
            IValidationContext validationContext, IHydratedSqlStatementSettings sqlStatementSettings)
        {
            _settings = sqlStatementSettings;

            ValidationContext = validationContext;
        }

        /// <inheritdoc/>
        public System.Enum Code => ValidationCode.SqlStatementExpressionStatusIndeterminate;

        /// <inheritdoc/>
        public IValidationContext ValidationContext { get; }

        /// <inheritdoc/>
        public Severity Severity => Severity.Warning;

        /// <inheritdoc/>
        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        /// <inheritdoc/>
        public bool? Validate()
        {
            // Only the indeterminate status warns. Every other status passes, so this rule never
            // returns null.
            return _settings.ExpressionStatus != SqlExpressionStatus.Indeterminate;
        }
    }
}
