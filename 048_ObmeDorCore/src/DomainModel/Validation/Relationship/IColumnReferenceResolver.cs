namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    /// <summary>
    /// Resolves the column references of a relationship clause on both sides: local references
    /// against the foreign key schema, remote ones against the primary key schema.
    /// </summary>
    public interface IColumnReferenceResolver : IForeignKeyColumnReferenceResolver, IPrimaryKeyColumnReferenceResolver
    {
    }
}
