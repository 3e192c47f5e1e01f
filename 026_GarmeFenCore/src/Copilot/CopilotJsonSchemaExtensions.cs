namespace GarmeFen.Core.Copilot;

public static class CopilotJsonSchemaExtensions
{
    /// <summary>
    /// The schema as its own node for one place of use: a copy, so that the description, default and nullability
    /// set there land on the node emitted at that place (inline, or the reference to a shared definition) and on no
    /// schema another place also holds.
    /// </summary>
    public static CopilotJsonSchema HoistReference(this CopilotJsonSchema schema) => schema with { };
}
