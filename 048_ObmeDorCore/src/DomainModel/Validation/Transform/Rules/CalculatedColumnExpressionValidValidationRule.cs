/*
 * Checks a calculation's SQL expression with a CalculationSqlValidator and reports each returned
 * message as a warning, with its location as a prefix. Validate must run before MessageArguments
 * is read, because MessageArguments formats the messages that Validate stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using Irony;
using ObmeDor.SqlParser;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Rules;

internal class CalculatedColumnExpressionValidValidationRule : IValidationRule
{
	private readonly IHydratedSqlExpressionCalculationSettings _calculationSettings;

	private readonly CalculationSqlValidator _calculationSqlValidator;

	/// <summary>
	/// Stays unset until Validate assigns it, so MessageArguments depends on Validate having run
	/// first.
	/// </summary>
	private IEnumerable<LogMessage> _errorMessages;

	public Enum Code => ValidationCode.CalculationParseError;

	public IValidationContext ValidationContext { get; }

	public Severity Severity => Severity.Warning;

	public IStringFormatArguments MessageArguments => new StringFormatArguments(_errorMessages.Select(ValidationMessageText).Join(Environment.NewLine));

	public CalculatedColumnExpressionValidValidationRule(IValidationContext validationContext, IHydratedSqlExpressionCalculationSettings calculationSettings, CalculationSqlValidator calculationSqlValidator)
	{
		_calculationSettings = calculationSettings;
		_calculationSqlValidator = calculationSqlValidator;
		ValidationContext = validationContext;
	}

	private static string ValidationMessageText(LogMessage parseMessage)
	{
		return SqlErrorLocationFormatter.Format(parseMessage.Location, parseMessage.Message);
	}

	public bool? Validate()
	{
		_errorMessages = _calculationSqlValidator.ValidateStatement(_calculationSettings.Expression);
		// The rule passes only when the validator returned no messages, and it has no null
		// outcome, unlike the other calculation rules here.
		return _errorMessages.None();
	}
}
