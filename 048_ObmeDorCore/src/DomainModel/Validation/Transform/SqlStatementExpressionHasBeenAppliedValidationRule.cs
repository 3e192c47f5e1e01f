using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    /// <summary>
    /// Validation rule to check that a SQL statement has been applied.
    /// SQL Statement Not Applied
    /// </summary>
    internal class SqlStatementExpressionHasBeenAppliedValidationRule : IValidationRule
    {
        private readonly IHydratedSqlStatementSettings _settings;

        /// <summary>
        /// Initialises a new instance of the <see cref="SqlStatementExpressionHasBeenAppliedValidationRule" /> class.
        /// </summary>
        /// <param name="validationContext">Validation Context</param>
        /// <param name="sqlStatementSettings">Transformation Settings</param>
        public SqlStatementExpressionHasBeenAppliedValidationRule(
            IValidationContext validationContext, IHydratedSqlStatementSettings sqlStatementSettings)
        {
            _settings = sqlStatementSettings;

            ValidationContext = validationContext;
        }

        /// <inheritdoc/>
        public System.Enum Code => ValidationCode.SqlStatementNotApplied;

        /// <inheritdoc/>
        public IValidationContext ValidationContext { get; }

        /// <inheritdoc/>
        public Severity Severity => Severity.Warning;

        /// <inheritdoc/>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Step.Name);

        /// <inheritdoc/>
        public bool? Validate()
        {
            // A statement changed since it was last applied raises the warning. The message names
            // the step from the validation context rather than from the settings.
            return !_settings.StatementHasChanged;
        }
    }
}
