/*
 * Declares a collation option with no members, derived from ModelCollationOptions.
 */
namespace ObmeDor.UI.Resources.SerializationModels;


public record BinaryCollation() : ModelCollationOptions();
