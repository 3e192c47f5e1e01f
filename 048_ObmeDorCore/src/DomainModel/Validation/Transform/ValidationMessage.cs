/*
 * Pairs one validation message text with the source location in parsed SQL that it refers to. Both
 * are set once in the constructor.
 */
using Irony.Parsing;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    public class ValidationMessage : IValidationMessage
    {
        public ValidationMessage(string message, SourceLocation location)
        {
            this.Location = location;
            this.Message = message;
        }

        public SourceLocation Location { get; }

        public string Message { get; }
    }
}
