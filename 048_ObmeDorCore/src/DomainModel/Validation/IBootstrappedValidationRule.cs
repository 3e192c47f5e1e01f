using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.Core.DomainModel.Validation
{
    /// <summary>
    /// A rule whose code, context and message arguments are only known once it has run (its
    /// severity is fixed when it is built).
    /// </summary>
    public interface IBootstrappedValidationRule
    {
        Severity Severity { get; }

        Task<(Enum code, ValidationContext context, IStringFormatArguments messageArguments)> Validate(CancellationToken cancellationToken);
    }

    /// <summary>
    /// A set of bootstrapped rules and the context a rule's result takes when the rule throws.
    /// </summary>
    public interface IBootstrappedValidationRules
    {
        IEnumerable<IBootstrappedValidationRule> Rules { get; }

        ValidationContext GenericContext { get; }
    }

    /// <summary>
    /// Runs the bootstrapped rules of <typeparamref name="T"/>, one result task per rule.
    /// </summary>
    public interface IBootstrappedValidator<T> where T : IBootstrappedValidationRules
    {
        IEnumerable<Task<IValidationResult>> Validate(CancellationToken cancellationToken);
    }
}
