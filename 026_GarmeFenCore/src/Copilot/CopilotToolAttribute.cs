using System;

namespace GarmeFen.Core.Copilot;

/// <summary>
/// Marks a method of an <see cref="IToolSource"/> as a tool; the description is what the language model is told the
/// tool does.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class CopilotToolAttribute : Attribute
{
    public CopilotToolAttribute(string description)
    {
        Description = description;
    }

    public string Description { get; }
}
