/*
 * Declares a visitor over three labeled option outcomes: options, error and validation error. T is
 * covariant.
 */
namespace ObmeDor.UI.DataSourceMetadata;

public interface ILabeledOptionsResultVisitor<out T> {
    T Visit(LabeledOptionsResult labeledOptionsResult);

    T Visit(LabeledOptionsErrorResult labeledOptionsResult);

    T Visit(LabeledOptionsValidationErrorResult labeledOptionsResult);
}
