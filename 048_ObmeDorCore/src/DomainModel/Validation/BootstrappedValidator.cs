/*
 * Runs each rule of a bootstrapped rule set in parallel and turns every outcome into a validation
 * result, one task per rule. Validate builds a PLINQ query that pairs each rule with the rule
 * set's GenericContext and passes the rule call to the async RuleResult. RuleResult awaits the
 * rule and converts its tuple into a result; if the rule throws, it logs the exception and
 * converts that instead. Two private result types carry either the rule's code and arguments or
 * the exception text at Error severity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Validation
{
public class BootstrappedValidator<T> : IBootstrappedValidator<T> where T : IBootstrappedValidationRules
{
    private readonly IValidationLogPropertiesBuilder _validationLogPropertiesBuilder;
    private readonly ILogger _logger;
    private readonly DegreeOfParallelismSetting _degreeOfParallelismSetting;
    private readonly T _ruleSet;

    public BootstrappedValidator
    (
        T ruleSet,
        IValidationLogPropertiesBuilder validationLogPropertiesBuilder,
        ILogger logger,
        DegreeOfParallelismSetting degreeOfParallelismSetting
    )
    {
        _validationLogPropertiesBuilder = validationLogPropertiesBuilder;
        _logger = logger;
        _degreeOfParallelismSetting = degreeOfParallelismSetting;
        _ruleSet = ruleSet;
    }

    /// <summary>
    /// The query is lazy, so rules start only when the caller enumerates it. The degree of
    /// parallelism limits only the synchronous part of each RuleResult call, not the work it
    /// awaits. The token reaches the rules, but unlike Validator no WithCancellation is attached to
    /// the query itself.
    /// </summary>
    public IEnumerable<Task<IValidationResult>> Validate(CancellationToken cancellationToken)
    {
        return _ruleSet
            .Rules
            .AsParallel()
            .WithDegreeOfParallelism(_degreeOfParallelismSetting)
            .Select(r => (_ruleSet.GenericContext, r))
            .Select(v => RuleResult(v.r.Severity, v.GenericContext, () => v.r.Validate(cancellationToken)));
    }


    /// <summary>
    /// The rule call arrives as a delegate so that it is invoked inside the try. A rule that throws
    /// before returning its task is then handled the same way as one whose task faults.
    /// </summary>
    private async Task<IValidationResult> RuleResult
    (
        Severity severity,
        ValidationContext genericContext,
        Func<Task<(Enum code, ValidationContext context, IStringFormatArguments messageArguments)>> result
    )
    {
        try
        {
            var (code, context, messageArguments) = await result();
            return RuleResult(severity, code, context, messageArguments);
        }
        catch (Exception ex)
        {
            // The log carries the rule set's generic context, because a failed rule returns no
            // context of its own. The message names the rule set type T rather than the individual
            // rule.
            _logger
                .ForContext("ValidationContext", _validationLogPropertiesBuilder.GetValidationContextJson(genericContext), false)
                .Warning(ex, "Error occurred running validation rule {ValidationRuleSetName}", typeof(T).Name);
            return RuleResult(ex, genericContext);
        }
    }

    private static IValidationResult RuleResult
    (
        Severity severity,
        Enum code,
        ValidationContext context,
        IStringFormatArguments messageArguments
    )
    {
        // The code is passed twice, as both Code and MessageCode. messageArguments.Arguments is
        // stored as given, without being enumerated here.
        return new ValidationResult(code, severity, code, messageArguments.Arguments, context);
    }

    private static IValidationResult RuleResult
    (
        Exception ex,
        ValidationContext context
    )
    {
        return new ExceptionValidationResult(ex, context);
    }

    private class ValidationResult : IValidationResult
    {
        public ValidationResult
        (
            Enum code,
            Severity severity,
            Enum messageCode,
            IEnumerable<object> messageArguments,
            IValidationContext validationContext
        )
        {
            Code = code;
            Severity = severity;
            MessageCode = messageCode;
            MessageArguments = messageArguments;
            ValidationContext = validationContext;
        }

        public Enum Code { get; }
        public Severity Severity { get; }
        public Enum MessageCode { get; }
        public IEnumerable<object> MessageArguments { get; }
        public IValidationContext ValidationContext { get; }
    }

    /// <summary>
    /// Reports any exception at Error severity, with ValidationCode.Error as both code and message
    /// code and the exception's ToString text as the message argument.
    /// </summary>
    private class ExceptionValidationResult : IValidationResult
    {
        public ExceptionValidationResult(Exception ex, ValidationContext validationContext)
        {
            Code = ValidationCode.Error;
            MessageArguments = ex.ToString().ToEnumerable();
            ValidationContext = validationContext;
        }

        public Enum Code { get; }
        public Severity Severity => Severity.Error;
        public Enum MessageCode => ValidationCode.Error;
        public IEnumerable<object> MessageArguments { get; }
        public IValidationContext ValidationContext { get; }
    }
}
}
