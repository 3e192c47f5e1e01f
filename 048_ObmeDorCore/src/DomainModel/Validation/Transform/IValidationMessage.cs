/*
 * Pairs a message text with an Irony SourceLocation that points into the parsed source.
 */
using Irony.Parsing;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    public interface IValidationMessage
    {
        SourceLocation Location { get; }

        string Message { get; }
    }
}
