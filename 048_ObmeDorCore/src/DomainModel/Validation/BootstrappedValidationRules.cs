/*
 * Adapts delegates into bootstrapped validation rules that carry a severity and produce a task of
 * code, context and message arguments. The async variant hands the cancellation token to its
 * delegate. The sync variant ignores the token, runs its delegate at once and wraps the resulting
 * tuple with AsTask.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using GarmeFen.Core.Settings.New;
using Pelvazo.Threading.Tasks;

namespace ObmeDor.Core.DomainModel.Validation
{
public class BootstrappedLambdaValidationRule : IBootstrappedValidationRule
{
    private Func<CancellationToken, Task<(Enum, ValidationContext, IStringFormatArguments)>> func;

    public BootstrappedLambdaValidationRule
    (
        Severity severity,
        Func<CancellationToken, Task<(Enum, ValidationContext, IStringFormatArguments)>> func
    )
    {
        this.func = func;
        Severity = severity;
    }

    public Severity Severity { get; }

    public Task<(Enum code, ValidationContext context, IStringFormatArguments messageArguments)> Validate(CancellationToken cancellationToken)
    {
        return func(cancellationToken);
    }
}

public class BootstrappedLambdaValidationRuleSync : IBootstrappedValidationRule
{
    private Func<(Enum, ValidationContext, IStringFormatArguments)> func;

    public BootstrappedLambdaValidationRuleSync
    (
        Severity severity,
        Func<(Enum, ValidationContext, IStringFormatArguments)> func
    )
    {
        this.func = func;
        Severity = severity;
    }

    public Severity Severity { get; }

    public Task<(Enum code, ValidationContext context, IStringFormatArguments messageArguments)> Validate(CancellationToken cancellationToken)
    {
        // func runs on the calling thread before any task exists, so an exception it throws leaves
        // Validate directly instead of faulting a task. BootstrappedValidator still catches it,
        // because it makes this call inside its try block.
        return func().AsTask();
    }
}
}
