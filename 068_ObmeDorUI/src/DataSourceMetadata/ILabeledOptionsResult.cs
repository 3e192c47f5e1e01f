/*
 * Declares a result that dispatches itself to a visitor and returns the visitor's value.
 */
namespace ObmeDor.UI.DataSourceMetadata;

public interface ILabeledOptionsResult {
    T Accept<T>(ILabeledOptionsResultVisitor<T> visitor);
}
