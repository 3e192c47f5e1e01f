/*
 * Warns when the SQL validator reports errors for the statement text. Validate stores the
 * validator's messages and returns true only when there are none. MessageArguments joins the
 * messages one per line, each prefixed by its one-based location, so it must be read after
 * Validate.
 */
using Pelvazo.Collections;
using ObmeDor.Core.Relational.Query;
using Irony;
using ObmeDor.SqlParser;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform;

internal class SqlStatementExpressionValidValidationRule : IValidationRule
{
	private readonly ITokenizedSqlStatement _sqlStatement;
	private readonly ISqlValidator _validator;
	IEnumerable<LogMessage>? _errorMessages;

	public SqlStatementExpressionValidValidationRule(
		IValidationContext validationContext,
		ITokenizedSqlStatement sqlStatement,
		ISqlValidator validator)
	{
		_sqlStatement = sqlStatement;
		_validator = validator;
		ValidationContext = validationContext;
	}

	public Enum Code => ValidationCode.SqlStatementParseError;

	public IValidationContext ValidationContext { get; }

	public Severity Severity => Severity.Warning;

	public IStringFormatArguments MessageArguments => new StringFormatArguments(_errorMessages!
		.Select(ValidationMessageText).Join(Environment.NewLine));

	private static string ValidationMessageText(LogMessage parseMessage) =>
		SqlErrorLocationFormatter.Format(parseMessage.Location, parseMessage.Message);

	public bool? Validate()
	{
		// There is no model-server or token check before this call, so the rule always returns
		// true or false, never null.
		_errorMessages = _validator.ValidateStatement(_sqlStatement.Statement);
		return _errorMessages.None();
	}
}
