/*
 * Validates a rule set and returns the results as a PLINQ ParallelQuery. ValidateSeverity also
 * takes a severity to apply.
 */
namespace ObmeDor.Core.DomainModel.Validation;

public interface IValidator
{
    ParallelQuery<IValidationResult> Validate( IRuleSet ruleSet, CancellationToken cancellationToken );
    ParallelQuery<IValidationResult> ValidateSeverity( IRuleSet ruleSet, Severity severity, CancellationToken cancellationToken );
}
