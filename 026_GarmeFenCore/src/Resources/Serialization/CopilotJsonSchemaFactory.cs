using System;
using GarmeFen.Core.Copilot;

namespace GarmeFen.Core.Resources.Serialization;

/// <summary>
/// Gets the JSON schema for a type, taking into account whether it is used as nullable.
/// </summary>
public delegate CopilotJsonSchema CopilotJsonSchemaFactory(Type type, bool isNullableUsage);
