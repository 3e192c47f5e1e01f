/*
 * Runs a rule set's synchronous rules in parallel and yields results only for rules that fail or
 * throw. Validate and ValidateSeverity both feed ValidateRules; ValidateSeverity first keeps only
 * the rules of one severity. ValidateRules builds a cancellable PLINQ query that maps each rule
 * through RuleResult and drops the nulls returned for passing rules. A failing rule becomes a
 * ValidationResult copy of its code, severity and arguments. An exception is logged and becomes an
 * ExceptionValidationResult at Error severity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Serilog;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using Pelvazo.Exceptions;

namespace ObmeDor.Core.DomainModel.Validation;

public class Validator<T> : IValidator<T> where T : IRuleSet
{
    private readonly ILogger _logger;
    private readonly IValidationLogPropertiesBuilder _validationLogPropertiesBuilder;
    private readonly DegreeOfParallelismSetting _degreeOfParallelismSetting;
    private readonly T _ruleSet;

    public Validator
    (
        T ruleSet,
        ILogger logger,
        IValidationLogPropertiesBuilder validationLogPropertiesBuilder,
        DegreeOfParallelismSetting degreeOfParallelismSetting
    )
    {
        _logger = logger;
        _validationLogPropertiesBuilder = validationLogPropertiesBuilder;
        _degreeOfParallelismSetting = degreeOfParallelismSetting;
        _ruleSet = ruleSet;
    }

    /// <summary>
    /// Returns a lazy query: Rules is read when Validate is called, but the rules themselves run
    /// only when the caller enumerates the result.
    /// </summary>
    public ParallelQuery<IValidationResult> Validate(CancellationToken cancellationToken)
        => ValidateRules(_ruleSet.Rules, cancellationToken);

    public ParallelQuery<IValidationResult> ValidateSeverity(Severity severity, CancellationToken cancellationToken)
        => ValidateRules(_ruleSet.Rules.Where(r => r.Severity == severity), cancellationToken);

    private ParallelQuery<IValidationResult> ValidateRules(IEnumerable<IValidationRule> rules, CancellationToken cancellationToken)
    {
        // Result order need not match rule order, since the query does not call AsOrdered.
        // Cancelling the token makes enumeration throw OperationCanceledException.
        return rules
            .AsParallel()
            .WithDegreeOfParallelism(_degreeOfParallelismSetting)
            .WithCancellation(cancellationToken)
            .Select(RuleResult)
            .Where(r => r is not null);
    }

    private IValidationResult RuleResult(IValidationRule rule)
    {
        try
        {
            var isValid = rule.Validate();
            // Every value other than false maps to null, and the Where in ValidateRules filters
            // those out, so a passing rule leaves no result.
            return isValid switch
            {
                false => new ValidationResult(rule),
                _ => null
            };
        }
        catch (Exception ex)
        {
            // The log names the individual rule's code and uses the rule's own context.
            _logger
                .ForContext("ValidationContext", _validationLogPropertiesBuilder.GetValidationContextJson(rule.ValidationContext), false)
                .Warning(ex, "Error occurred running validation rule {ValidationCode}", rule.Code);
            return new ExceptionValidationResult(rule, ex);
        }
    }

    private class ValidationResult : IValidationResult
    {
        public ValidationResult(IValidationRule invalidRule)
        {
            Code = invalidRule.Code;
            Severity = invalidRule.Severity;
            MessageCode = invalidRule.Code;
            // ToList takes a snapshot of the arguments when the result is built, so later reads do
            // not enumerate the rule's argument sequence again.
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
            // Code keeps the failing rule's code, while MessageCode is the generic
            // ValidationCode.Error and the message argument is the exception text.
            Code = rule.Code;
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
