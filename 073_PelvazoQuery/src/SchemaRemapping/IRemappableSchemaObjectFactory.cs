using Pelvazo.Query.QueryParts;

namespace Pelvazo.Query.SchemaRemapping
{
    /// <summary>
    /// Makes the remappable schema object for each kind of schema part (a schema part accepts it as its visitor).
    /// </summary>
    public interface IRemappableSchemaObjectFactory : ISchemaPartVisitor<IRemappableSchemaObject>
    {
    }
}
