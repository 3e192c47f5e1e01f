/*
 * Finds, among candidate cube relationships, those that resolve to the same primary-key pipeline
 * as a given relationship and map the same key columns. Candidates are first filtered on
 * primary-key pipeline equality. Each survivor's mappings are then cut down to those whose
 * primary-key column is a key in its pipeline's analytics. That subset is compared with the given
 * relationship's subset by count, then by each left mapping finding an equivalent on the right.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Pipelines;

[SingleInstance]
public class CubeRelationshipMatchFinder : ICubeRelationshipMatchFinder
{
    public IEnumerable<ICubeRelationship> FindRelationshipsWithSameColumnsAndPrimaryKey(
        ICubeRelationship relationship, 
        IEnumerable<ICubeRelationship> relationships)
    {
        // Resolved once and reused both as the equality target and as the key source for the given
        // relationship's mappings.
        var primaryKeyPipeline = relationship.ResolvePrimaryKey();
        // The query is lazy: nothing runs until the result is enumerated, and the given
        // relationship's key mappings are rebuilt for every candidate that passes the first
        // filter.
        return relationships
            .Where(r => RelationshipPrimaryKeyEquals(r, primaryKeyPipeline))
            .Where(r => MappingsAreEquivalent(
                GetCubeKeyMappings(relationship.Mappings, primaryKeyPipeline), 
                GetCubeKeyMappings(r.Mappings, r.ResolvePrimaryKey())));
    }

    private static bool RelationshipPrimaryKeyEquals(ICubeRelationship r, IPipeline primaryKeyPipeline)
    {
        var pipeline = r.ResolvePrimaryKey();
        // Candidates whose primary key does not resolve are dropped rather than compared.
        return pipeline != null && pipeline.Equals(primaryKeyPipeline);
    }

    // ToList required, otherwise mappings are evaluated each
    // time the count property is evaluated
    private static IReadOnlyList<ICubeRelationshipMapping> GetCubeKeyMappings(
        IReadOnlyList<ICubeRelationshipMapping> mappings,
        IPipeline primaryKey)
    {
        // Keeps only mappings whose primary-key column is a key column of the pipeline; non-key
        // mappings never affect equivalence.
        return mappings
            .Where(m => primaryKey.Analytics.IsKey(m.PrimaryKey.ColumnId))
            .ToList();
    }

    private static bool MappingsAreEquivalent(
        IReadOnlyList<ICubeRelationshipMapping> left,
        IReadOnlyList<ICubeRelationshipMapping> right)
    {
        // Equal counts guard the one-directional containment check below; two empty key-mapping
        // lists count as equivalent, since All on an empty list is true.
        if (left.Count != right.Count)
        {
            return false;
        }
        
        return left.All(mapping => right.Contains(mapping, MappingIsEquivalent));
    }

    private static bool MappingIsEquivalent(ICubeRelationshipMapping? left, ICubeRelationshipMapping? right)
    {
        if (left == null || right == null)
        {
            return false;
        }

        // Only the foreign-key name and the primary-key column id are compared; other mapping
        // properties are ignored.
        return left.ForeignKey.Name == right.ForeignKey.Name &&
               left.PrimaryKey.ColumnId == right.PrimaryKey.ColumnId;
    }
}
