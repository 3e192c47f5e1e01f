/*
 * Supplies the arguments that a validation rule puts into its message.
 */
namespace ObmeDor.Core.DomainModel.Validation;

public interface IStringFormatArguments
{
    IEnumerable<object> Arguments { get; }
}
