/*
 * Attribute for method parameters that records a single Type, exposed as TargetType.
 */
namespace GarmeFen.Core.Copilot;

[AttributeUsage(AttributeTargets.Parameter)]
public sealed class SchemaReferenceAttribute : Attribute {
    public SchemaReferenceAttribute(Type targetType)
    {
        TargetType = targetType;
    }

    public Type TargetType { get; } 
}
