/*
 * Keys a schema by type and nullability, with value equality.
 */
namespace GarmeFen.Core.Copilot {
    public readonly record struct SchemaKey(System.Type Type, bool IsNullable);
}
