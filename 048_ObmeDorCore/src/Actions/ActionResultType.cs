using Pelvazo.Attributes;

namespace ObmeDor.Core.Actions;

/// <summary>
/// Ordered from worst to best, with implicit values Failed 0, Warning 1 and Success 2.
/// </summary>
[JavaScriptEnum("Pelvazo")]
public enum ActionResultType
{
  Failed, // Failure
  Warning, // Succeeded, but a problem exists
  Success // Succeeded
}
