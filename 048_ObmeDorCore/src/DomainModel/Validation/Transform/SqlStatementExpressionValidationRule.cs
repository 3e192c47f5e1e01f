/*
 * Error-severity rule that fails a SQL statement step when its hydrated settings report an
 * ExpressionStatus of Invalid.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class SqlStatementExpressionValidationRule : IValidationRule
    {
        private readonly IHydratedSqlStatementSettings _sqlStatementSettings;

        public SqlStatementExpressionValidationRule(
            IValidationContext validationContext,
            IHydratedSqlStatementSettings sqlStatementSettings)
        {
            _sqlStatementSettings = sqlStatementSettings;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.SqlStatementInvalidExpression;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// The step name comes first, then the settings' own ValidationMessage is appended, so the
        /// reported message can carry the text stored with the expression status.
        /// </summary>
        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(
                    ValidationContext.Step.Name)
                .Add(_sqlStatementSettings.ValidationMessage);

        public bool? Validate()
        {
            // Only Invalid fails; every other status value passes.
            return (_sqlStatementSettings.ExpressionStatus != SqlExpressionStatus.Invalid);
        }
    }
}
