/*
 * Immutable record of a key, a boolean value and a nullable override.
 */
namespace GarmeFen.Portal.Controllers;

public record FeatureSwitchItem(string Key, bool Value, bool? Overridden);
