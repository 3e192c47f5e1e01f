/*
 * Groups validation rules so that IValidator can run them together.
 */
namespace ObmeDor.Core.DomainModel.Validation;

public interface IRuleSet
{
    IEnumerable<IValidationRule> Rules { get; }
}
