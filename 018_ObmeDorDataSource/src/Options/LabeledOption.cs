/*
 * Immutable pairing of display text with an option's untyped value.
 */
namespace ObmeDor.DataSource.Options;

public sealed record LabeledOption(string Text, object Value);
