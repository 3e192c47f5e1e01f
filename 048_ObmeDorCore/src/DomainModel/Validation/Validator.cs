/*
 * Runs rules in parallel and keeps results only for failures. A rule returning false becomes a
 * ValidationResult, a throwing rule is logged and becomes an Error-severity
 * ExceptionValidationResult, and true or null results are dropped. The returned PLINQ query is
 * lazy: rules run, and cancellation takes effect, only when the caller enumerates it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Validation
{
	/// <summary>
	/// One shared instance serves every caller; its fields are read-only, so concurrent validations
	/// share no mutable state.
	/// </summary>
	[SingleInstance(As = [typeof (IValidator)])]
	public class Validator : IValidator
	{
		private readonly ILogger _logger;
		private readonly IValidationLogPropertiesBuilder _validationLogPropertiesBuilder;
		private readonly DegreeOfParallelismSetting _degreeOfParallelismSetting;

		public Validator(ILogger logger, IValidationLogPropertiesBuilder validationLogPropertiesBuilder,
			DegreeOfParallelismSetting degreeOfParallelismSetting)
		{
			_logger = logger;
			_validationLogPropertiesBuilder = validationLogPropertiesBuilder;
			_degreeOfParallelismSetting = degreeOfParallelismSetting;
		}

		public ParallelQuery<IValidationResult> Validate(IRuleSet ruleSet, CancellationToken cancellationToken)
		{
			return ValidateRules(ruleSet.Rules, cancellationToken);
		}

		public ParallelQuery<IValidationResult> ValidateSeverity(IRuleSet ruleSet, Severity severity,
			CancellationToken cancellationToken)
		{
			// Filtering happens before the parallel stage, so rules of other severities never run.
			return ValidateRules(ruleSet.Rules.Where(r => r.Severity == severity), cancellationToken);
		}

		private ParallelQuery<IValidationResult> ValidateRules(IEnumerable<IValidationRule> rules,
			CancellationToken cancellationToken)
		{
			// Without AsOrdered, results may come back in any order, not the rule set's order.
			return rules.AsParallel()
				.WithDegreeOfParallelism(_degreeOfParallelismSetting)
				.WithCancellation(cancellationToken)
				.Select(RuleResult)
				.Where(r => r != null);
		}

		private IValidationResult RuleResult(IValidationRule rule)
		{
			try
			{
				// Only an explicit false counts as a failure; null means the rule could not judge.
				return rule.Validate() == false
					? new ValidationResult(rule)
					: null;
			}
			catch (Exception ex)
			{
				// Logs the rule's context as JSON with the exception, then turns the crash into a
				// result instead of ending the whole query.
				_logger
					.ForContext("ValidationContext", _validationLogPropertiesBuilder.GetValidationContextJson(rule.ValidationContext))
					.Warning(ex, "Error occurred running validation rule {ValidationCode}", rule.Code);
				return new ExceptionValidationResult(rule, ex);
			}
		}

		/// <summary>
		/// Copies the rule's message arguments into a list once, because the rules build them anew
		/// on every read.
		/// </summary>
		private class ValidationResult : IValidationResult
		{
			public ValidationResult(IValidationRule invalidRule)
			{
				Code = invalidRule.Code;
				Severity = invalidRule.Severity;
				MessageCode = invalidRule.Code;
				MessageArguments = invalidRule.MessageArguments.Arguments.ToList();
				ValidationContext = invalidRule.ValidationContext;
			}

			public Enum Code { get; }
			public Severity Severity { get; }
			public Enum MessageCode { get; }
			public IEnumerable<object> MessageArguments { get; }
			public IValidationContext ValidationContext { get; }
		}

		private class ExceptionValidationResult : IValidationResult
		{
			public ExceptionValidationResult(IValidationRule rule, Exception ex)
			{
				Code = rule.Code;
				// The full exception text becomes the only message argument, paired with the
				// generic Error message code.
				MessageArguments = ex.ToString().ToEnumerable();
				ValidationContext = rule.ValidationContext;
			}

			public Enum Code { get; }
			public Severity Severity => Severity.Error;
			public Enum MessageCode => ValidationCode.Error;
			public IEnumerable<object> MessageArguments { get; }
			public IValidationContext ValidationContext { get; }
		}
	}
}
