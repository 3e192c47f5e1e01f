/*
 * Immutable record that pairs a string-keyed dictionary of Parameter values with a Required string
 * array.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Copilot;

public record InputSchema(Dictionary<string, Parameter> Properties, string[] Required);
