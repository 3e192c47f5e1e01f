using System.Linq;
using System.Threading;

namespace ObmeDor.Core.DomainModel.Validation;

/// <summary>
/// Validates the rules of the one rule set it was made for; see <see cref="Validator{T}"/>.
/// </summary>
public interface IValidator<out T> where T : IRuleSet
{
    ParallelQuery<IValidationResult> Validate(CancellationToken cancellationToken);
    ParallelQuery<IValidationResult> ValidateSeverity(Severity severity, CancellationToken cancellationToken);
}
