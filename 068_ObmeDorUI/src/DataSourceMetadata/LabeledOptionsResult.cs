/*
 * Three outcomes of an options lookup: a list of options, an error with its message, or a
 * validation failure with no data. Each outcome dispatches itself through Accept to the matching
 * Visit overload, so consumers handle all three through one visitor.
 */
using System.Collections.Generic;
using ObmeDor.DataSource.Options;

namespace ObmeDor.UI.DataSourceMetadata
{
    public class LabeledOptionsResult : ILabeledOptionsResult
    {
        public LabeledOptionsResult(IReadOnlyList<LabeledOption> labeledOptions)
        {
            LabeledOptions = labeledOptions;
        }

        public IReadOnlyList<LabeledOption> LabeledOptions { get; }
        public T Accept<T>(ILabeledOptionsResultVisitor<T> visitor) => visitor.Visit(this);
    }

    public class LabeledOptionsErrorResult : ILabeledOptionsResult
    {
        public LabeledOptionsErrorResult(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; }

        public T Accept<T>(ILabeledOptionsResultVisitor<T> visitor) => visitor.Visit(this);
    }

    /// <summary>
    /// Carries no message, so a visitor learns only that validation failed.
    /// </summary>
    public class LabeledOptionsValidationErrorResult : ILabeledOptionsResult
    {
        public T Accept<T>(ILabeledOptionsResultVisitor<T> visitor) => visitor.Visit(this);
    }
}
