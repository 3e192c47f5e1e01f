/*
 * Walks each step of a lookup path and resolves its relationship. It then splits the relationships
 * into those whose remote columns are based on the primary-key pipeline's keys and those that are
 * not, as judged by the injected key judge. Steps whose relationship does not resolve, or whose
 * primary-key reference is missing or invalid, are dropped from both results. The class is
 * registered as a single shared instance.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline;

[SingleInstance(As = new[] { typeof(ILookupPipelinesBasedOnKeys) })]
public class LookupPipelinesBasedOnKeys : ILookupPipelinesBasedOnKeys
{
    private readonly IIsBasedOnPipelineKeysJudge _isBasedOnPipelineKeys;
    private readonly ObmeDor.Core.DomainModel.Validation.Transform.IRelationshipRemoteColumnsProvider _relationshipRemoteColumnsProvider;

    public LookupPipelinesBasedOnKeys(IIsBasedOnPipelineKeysJudge isBasedOnPipelineKeys, ObmeDor.Core.DomainModel.Validation.Transform.IRelationshipRemoteColumnsProvider relationshipRemoteColumnsProvider)
    {
        _isBasedOnPipelineKeys = isBasedOnPipelineKeys;
        _relationshipRemoteColumnsProvider = relationshipRemoteColumnsProvider;
    }

    public IEnumerable<IPipeline> FindLookupPipelinesBasedOnKeys(IHydratedLookupSettings lookupSettings)
    {
        return
            lookupSettings.LookupPath
                          .Select(pp => pp.RelationshipReference.Resolve().Maybe())
                          .Values()
                          .Select(PrimaryKeyWithRemoteColumns)
                          .Values()
                          .Where(l => BasedOnKeys(l.Item1, l.Item2))
                          .Select(c => c.Item1);
    }
    // Returns each pipeline together with its remote columns, so callers can report which columns
    // break the key rule; relationships with no remote-column list end up here.
    public IEnumerable<(IPipeline pipeline, Maybe<IReadOnlyList<IRemoteColumnReference>> remoteColumnReferences)> FindLookupPipelinesNotBasedOnKeys(IHydratedLookupSettings lookupSettings)
    {
        return
            lookupSettings.LookupPath
                          .Select(pp => pp.RelationshipReference.Resolve().Maybe())
                          .Values()
                          .Select(PrimaryKeyWithRemoteColumns)
                          .Values()
                          .Where(l => NotBasedOnKeys(l.Item1, l.Item2));
    }

    // Pairs the resolved primary-key pipeline with the relationship's remote columns; the result
    // is empty when the primary key cannot be resolved, even if remote columns exist.
    private Maybe<(IPipeline, Maybe<IReadOnlyList<IRemoteColumnReference>> remoteColumns)> PrimaryKeyWithRemoteColumns(IRelationship relationship)
    {
        Maybe<IPipeline> primaryKey = ResolveValidPrimaryKey(relationship);

        Maybe<IReadOnlyList<IRemoteColumnReference>> remoteColumns = _relationshipRemoteColumnsProvider.RemoteColumns(relationship);
        return primaryKey.Select(p => (p, remoteColumns));
    }


    // Without remote columns a relationship is not treated as key-based, so it never appears in
    // FindLookupPipelinesBasedOnKeys.
    private bool BasedOnKeys(IPipeline pipeline, Maybe<IReadOnlyList<IRemoteColumnReference>> remoteColumns)
    {
        return remoteColumns.Select(cols => _isBasedOnPipelineKeys.IsBasedOnPipelineKeys(pipeline, cols))
                            .Or(() => false);
    }

    // Mirrors BasedOnKeys, except that absent remote columns count as not based on keys, so each
    // kept relationship falls into exactly one of the two result sets.
    private bool NotBasedOnKeys(IPipeline pipeline, Maybe<IReadOnlyList<IRemoteColumnReference>> remoteColumns)
    {
        return remoteColumns.Select(cols => !_isBasedOnPipelineKeys.IsBasedOnPipelineKeys(pipeline, cols))
                            .Or(() => true);
    }
    
    private static Maybe<IPipeline> ResolveValidPrimaryKey(IRelationship relationship)
    {
        //if we don't have a valid primary key reference then we don't want to use this relationship anyway
        Maybe<IPipelineReference> primaryKeyReference = relationship.PrimaryKeyReference.Maybe().Where(r => r.IsValid);

        return primaryKeyReference.Select(r => r.Resolve());
    }
}
