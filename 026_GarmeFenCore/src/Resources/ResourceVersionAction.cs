using System;

namespace GarmeFen.Core.Resources;

/// <summary>
/// Represents a resource version update action.
/// </summary>
/// <param name="Type">The resource type that should be set.</param>
/// <param name="To">The resource version that should be set.</param>
[System.Diagnostics.DebuggerDisplay("{Type} -> {To}")]
public record ResourceVersionAction(string Type, Version To);
