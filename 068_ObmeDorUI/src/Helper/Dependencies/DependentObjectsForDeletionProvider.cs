/*
 * Works out which objects would be left broken if a set of pipelines were deleted. It first grows
 * the given ids into every pipeline that loads from one of them, directly or through a chain of
 * loaders. It then scans the other pipelines in the model for union steps, relationships and
 * many-to-many relationships that point into that set. Lookups, relationships tied to those
 * lookups, and reference relationships built on dropped relationships are found by repeating a
 * scan until a round adds nothing new. Process scripts naming any affected pipeline are collected
 * too, and a virtual hook can trim the pipeline list before everything is packed into one result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Helper.Dependencies;

public abstract class DependentObjectsForDeletionProvider
{
    /// <summary>
    /// Model that every query here reads from; nothing in this class changes it.
    /// </summary>
    protected readonly IReadOnlyModel Model;

    protected DependentObjectsForDeletionProvider(IReadOnlyModel model)
    {
        Model = model;
    }

    /// <summary>
    /// Entry point for subclasses; pipelineIds is enumerated once, at the ToList below, so a lazy
    /// sequence is not re-run.
    /// </summary>
    protected IDependentObjectsForDeletion GetAllDependentsForDeletion(IEnumerable<DomainObjectId> pipelineIds)
    {
        var ids = pipelineIds.ToList();
        // Every later step works from this expanded set rather than the raw ids, so objects
        // hanging off loader-dependent pipelines are caught too.
        var deletedAndDependentPipelines = GetDeletedAndDependentPipelines(ids);
        var dependentUnions = GetDependentUnions(deletedAndDependentPipelines);
        var dependentRelationships = GetDependentRelationships(deletedAndDependentPipelines);
        var dependentManyToManyRelationships = GetDependentManyToManyRelationships(deletedAndDependentPipelines);
        // Lookups and reference relationships start empty because they are only found by walking
        // out from relationships; many-to-many relationships pass through the walk unchanged.
        var initialLookupsAndRelationships = new PipelineLookupsAndRelationships([], dependentRelationships, dependentManyToManyRelationships, []);
        var lookupsAndRelationships = GetLookupsAndRelationshipsWhichUseIdentifiedRelationshipsAndLookups(deletedAndDependentPipelines, initialLookupsAndRelationships);
        // A hash set is built once here for the per-script Intersect calls.
        var dependentProcessScriptReferences = GetDependentProcessScriptPipelineReferences(deletedAndDependentPipelines.ToHashSet());

        // The default hook returns the list unchanged, root pipelines included.
        var filtered = FilterOutDeletedPipelines(deletedAndDependentPipelines, ids);

        return new DependentObjectsForDeletion([],
            filtered.ToList(),
            DependentObjectsFor(lookupsAndRelationships.Relationships).ToList(),
            DependentObjectsFor(lookupsAndRelationships.Lookups).ToList(),
            dependentUnions.ToList(),
            dependentProcessScriptReferences.ToList(),
            DependentObjectsFor(lookupsAndRelationships.ManyToManyRelationships),
            DependentObjectsFor(lookupsAndRelationships.ReferenceRelationships));
    }

    /// <summary>
    /// Finds reference relationships on pipelines outside the deleted set whose intermediate or
    /// referenced dimension is one of the relationships being dropped. Ones already in
    /// referenceRelationshipsToDelete are skipped by id, so each recursive round yields only new
    /// entries.
    /// </summary>
    private IEnumerable<PipelineReferenceRelationship> GetReferenceRelationshipsWhichReferenceRelationships(IEnumerable<IPipeline> pipelinesToDelete, IEnumerable<PipelineReferenceRelationship> referenceRelationshipsToDelete, IEnumerable<PipelineRelationship> relationshipsToDelete)
    {
        var allButTargets = AllPipelinesExcludingTargets(pipelinesToDelete).ToList();

        var referenceRelationshipsBeingDeleted = referenceRelationshipsToDelete.Select(r => r.Relationship.Id).ToHashSet();
        var relationshipsBeingDeleted = relationshipsToDelete.Select(r => r.Relationship.Id).ToHashSet();

        // Or(false) makes a dimension that has no value count as not matching.
        return allButTargets.SelectMany(p => p.ReferenceRelationships
                                            .Where(r => !referenceRelationshipsBeingDeleted.Contains(r.Id))
                                            .Where(r =>
                                                       r.IntermediateDimension.Select(d => relationshipsBeingDeleted.Contains(d.Id)).Or(false) ||
                                                       r.ReferencedDimension.Select(d => relationshipsBeingDeleted.Contains(d.Id)).Or(false)
                                             )
                                            .Select(r => new PipelineReferenceRelationship(r, p)))
                            .ToList();
    }

    /// <summary>
    /// Fixed-point search: each call finds lookups using the known relationships, lookups that look
    /// up known lookups, relationships tied to any of those lookups, and reference relationships
    /// built on known relationships. It then calls itself with the widened set. Each finder skips
    /// items already present, by id, so the recursion ends on the first round that finds nothing
    /// and returns that round's input.
    /// </summary>
    private PipelineLookupsAndRelationships GetLookupsAndRelationshipsWhichUseIdentifiedRelationshipsAndLookups(IReadOnlyList<IPipeline> deletedAndDependentPipelines,
                                                                                                                PipelineLookupsAndRelationships identifiedLookupsAndRelationshipsForDeletion)
    {
        var dependentLookups = GetDependentLookups(deletedAndDependentPipelines,
                                                   identifiedLookupsAndRelationshipsForDeletion.Lookups,
                                                   identifiedLookupsAndRelationshipsForDeletion.Relationships);
        // Given the lookups found just above as well, so a chain of one lookup feeding another is
        // picked up within one round.
        var dependentLookupsFromLookups = GetDependentLookupsFromLookups(deletedAndDependentPipelines, identifiedLookupsAndRelationshipsForDeletion.Lookups.Concat(dependentLookups).ToList());
        var all = identifiedLookupsAndRelationshipsForDeletion.Lookups.Concat(dependentLookups).Concat(dependentLookupsFromLookups);
        // Relationship search uses every lookup known so far, old and new.
        var dependentRelationshipsFromLookups = GetDependentRelationshipsFromLookups(deletedAndDependentPipelines, all.ToList(), identifiedLookupsAndRelationshipsForDeletion.Relationships).ToList();
        var dependentReferenceRelationships = GetReferenceRelationshipsWhichReferenceRelationships(deletedAndDependentPipelines,
                                                                                                   identifiedLookupsAndRelationshipsForDeletion.ReferenceRelationships,
                                                                                                   identifiedLookupsAndRelationshipsForDeletion.Relationships.Concat(dependentRelationshipsFromLookups).ToList())
            .ToList();

        // Stopping point of the recursion; the set passed in is returned unchanged.
        if (dependentLookups.None() && dependentLookupsFromLookups.None() && dependentRelationshipsFromLookups.None() && dependentReferenceRelationships.None())
        {
            return identifiedLookupsAndRelationshipsForDeletion;
        } 

        // The widened set for the next round; many-to-many relationships are copied through
        // untouched.
        var combined = new PipelineLookupsAndRelationships(all.ToList(),
                                                           identifiedLookupsAndRelationshipsForDeletion.Relationships.Concat(dependentRelationshipsFromLookups).ToList(),
                                                           identifiedLookupsAndRelationshipsForDeletion.ManyToManyRelationships,
                                                           identifiedLookupsAndRelationshipsForDeletion.ReferenceRelationships.Concat(dependentReferenceRelationships).ToList());

        return GetLookupsAndRelationshipsWhichUseIdentifiedRelationshipsAndLookups(deletedAndDependentPipelines, combined);
    }

    /// <summary>
    /// For each script, the explicit dependencies and the pipelines named in its statement are
    /// resolved and put in a set, so a pipeline mentioned twice gives one reference. Only those in
    /// the affected set survive the Intersect, giving one entry per script and pipeline pair.
    /// </summary>
    private IEnumerable<DependentProcessScriptPipelineReference> GetDependentProcessScriptPipelineReferences(IEnumerable<IPipeline> deletedAndDependentPipelines)
    {
        return Model.ProcessScripts.SelectMany(script => script.ExplicitPipelineDependencies.Concat(script.Statement.PipelineTokens).Select(p => p.Pipeline.Resolve())
                                                        .ToHashSet()
                                                        .Intersect(deletedAndDependentPipelines)
                                                        .Select(p => new DependentProcessScriptPipelineReference(script, p)));
    }

    /// <summary>
    /// Breadth-first closure over loader dependencies. Example: root A, B loads from A, C loads
    /// from A and B. The map is A→[B,C], B→[C]. The list goes [A], then [A,B,C], then [A,B,C,C];
    /// Distinct gives [A,B,C]. No roots gives an empty list, and root ids not present in the model
    /// add nothing.
    /// </summary>
    private IReadOnlyList<IPipeline> GetDeletedAndDependentPipelines(IReadOnlyList<DomainObjectId> rootIds)
    {
        var deletedAndDependentPipelines = new List<IPipeline>();

        if (rootIds.None())
        {
            return deletedAndDependentPipelines;
        }

        var pipelineLoaderDependencyMap = BuildPipelineLoaderDependencyMap();

        // Only roots that exist in the model are seeded.
        deletedAndDependentPipelines.AddRange(Model.AllPipelines.Where(p => rootIds.Contains(p.Id)));

        // Dynamically processes newly added items during iteration - doesn't create copies
        for (var i = 0; i < deletedAndDependentPipelines.Count; i++)
        {
            // A null result means nothing loads from this pipeline.
            var pipelines = pipelineLoaderDependencyMap.Get(deletedAndDependentPipelines[i].Id);
            if (pipelines != null)
            {
                deletedAndDependentPipelines.AddRange(pipelines);
                // Removing the entry means a pipeline's dependents are appended at most once,
                // which keeps a loader cycle from growing the list forever.
                pipelineLoaderDependencyMap.Remove(deletedAndDependentPipelines[i].Id);
            }
        }

        // A pipeline reached along several paths appears more than once before this Distinct.
        return deletedAndDependentPipelines.Distinct().ToList();
    }

    /// <summary>
    /// Inverts loader dependencies: the key is the id of a pipeline being loaded from, and the
    /// value is every pipeline whose loader lists it. A pipeline listing several dependencies
    /// appears under each key.
    /// </summary>
    private IDictionary<Guid, IList<IPipeline>> BuildPipelineLoaderDependencyMap()
    {
        var dependencyMap = new Dictionary<Guid, IList<IPipeline>>();

        foreach (var p in Model.AllPipelines)
        {
            foreach (var dependency in p.Loader.Dependencies)
            {
                var collection = dependencyMap.Get(dependency.Id);
                if (collection == null)
                {
                    collection = new List<IPipeline>();
                    dependencyMap[dependency.Id] = collection;
                }

                collection.Add(p);
            }
        }

        return dependencyMap;
    }

    /// <summary>
    /// Relationships on surviving pipelines whose primary-key side resolves to a pipeline being
    /// deleted.
    /// </summary>
    private IReadOnlyList<PipelineRelationship> GetDependentRelationships(IReadOnlyList<IPipeline> pipelinesToDelete)
    {
        var relationshipTargets = pipelinesToDelete.ToHashSet();

        return AllPipelinesExcludingTargets(pipelinesToDelete)
              .SelectMany(p => p.AllRelationships
                                .Where(r => relationshipTargets.Contains(r.ResolvePrimaryKey()))
                                .Select(r => new PipelineRelationship(r, p)))
              .ToList();
    }

    /// <summary>
    /// A many-to-many relationship counts if either its bridge or its relation-to-bridge resolves
    /// into the deleted set; an absent one counts as not matching through Or(false).
    /// </summary>
    private IReadOnlyList<PipelineManyToManyRelationship> GetDependentManyToManyRelationships(IReadOnlyList<IPipeline> pipelinesToDelete)
    {
        var relationshipTargets = pipelinesToDelete.ToHashSet();

        return AllPipelinesExcludingTargets(pipelinesToDelete)
              .SelectMany(p => p.ManyToManyRelationships
                                .Where(r => r.Bridge.Select(b => b.Resolve()).Select(relationshipTargets.Contains).Or(false) ||
                                            r.RelationToBridge.Select(b => b.Resolve()).Select(relationshipTargets.Contains).Or(false))
                                .Select(r => new PipelineManyToManyRelationship(r, p)))
              .ToList();
    }

    /// <summary>
    /// Relationships on surviving pipelines that touch a lookup being deleted on either end; ones
    /// already slated for deletion are skipped, so only new ones are returned.
    /// </summary>
    private IEnumerable<PipelineRelationship> GetDependentRelationshipsFromLookups(IReadOnlyList<IPipeline> pipelinesToDelete, IReadOnlyList<PipelineLookup> lookupsToDelete, IEnumerable<PipelineRelationship> relationshipsToDelete)
    {
        var relationshipsBeingDeleted = relationshipsToDelete.Select(r => r.Relationship.Id).ToHashSet();

        return AllPipelinesExcludingTargets(pipelinesToDelete)
              .SelectMany(p => p.AllRelationships
                                .Where(r => !relationshipsBeingDeleted.Contains(r.Id))
                                .Where(r => RelationshipReferencesLookup(p, r, lookupsToDelete))
                                .Select(r => new PipelineRelationship(r, p)))
              .ToList();
    }

    private static bool RelationshipReferencesLookup(IPipeline pipeline, IRelationship relationship, IReadOnlyList<PipelineLookup> dependentLookups)
    {
        return RemoteSideOfRelationshipUsesLookup(relationship, dependentLookups) || LocalSideOfRelationshipUsesLookup(pipeline, relationship, dependentLookups);
    }

    /// <summary>
    /// The remote columns are resolved against the primary-key pipeline's schema, and any that do
    /// not resolve are dropped. A match needs a lookup sitting on that same pipeline at one of
    /// those columns. A relationship whose primary key does not resolve never matches.
    /// </summary>
    private static bool RemoteSideOfRelationshipUsesLookup(IRelationship relationship, IEnumerable<PipelineLookup> dependentLookups)
    {
        var relationshipPrimaryKey = relationship.ResolvePrimaryKey();

        if (relationshipPrimaryKey is null)
        {
            return false;
        }

        var primaryKeySchema = relationshipPrimaryKey.Schema;
        var remoteColumnIds = relationship.RemoteColumns().Select(cr => GetLookupColumnId(cr, primaryKeySchema)).NotNull().ToList();

        return dependentLookups.Any(l =>
            remoteColumnIds.Contains(l.ColumnId) &&
            relationshipPrimaryKey.Equals(l.Pipeline));
    }

    /// <summary>
    /// Null when the reference cannot be resolved in the given schema.
    /// </summary>
    private static ColumnId? GetLookupColumnId(IColumnReference lookupColumnReference, IPipelineTableSchema? schema) => lookupColumnReference.Resolve(schema)?.Id;

    /// <summary>
    /// Local column ids are compared as they stand, without resolving, against lookups in the
    /// pipeline that owns the relationship.
    /// </summary>
    private static bool LocalSideOfRelationshipUsesLookup(IPipeline pipeline, IRelationship relationship, IEnumerable<PipelineLookup> dependentLookups)
    {
        var localColumnIds = relationship.LocalColumns().Select(cr => cr.ColumnId);

        return dependentLookups.Any(l =>
            localColumnIds.Contains(l.ColumnId) &&
            l.Pipeline.Equals(pipeline));
    }

    /// <summary>
    /// Except also removes duplicate pipelines from the result.
    /// </summary>
    private IEnumerable<IPipeline> AllPipelinesExcludingTargets(IEnumerable<IPipeline> targetPipelines) => Model.AllPipelines.Except(targetPipelines);

    /// <summary>
    /// Lookup columns in any step of a surviving pipeline whose lookup path goes through one of the
    /// given relationships. Output columns already known are skipped by column id.
    /// </summary>
    private IReadOnlyList<PipelineLookup> GetDependentLookups(IEnumerable<IPipeline> pipelinesToDelete, IEnumerable<PipelineLookup> discoveredLookupsForDeletion, IEnumerable<PipelineRelationship> dependentRelationships)
    {
        var relationshipIds = dependentRelationships.Select(r => r.Relationship.Id).ToHashSet();
        var lookupIds = discoveredLookupsForDeletion.Select(l => l.ColumnId).ToHashSet();

        return AllPipelinesExcludingTargets(pipelinesToDelete)
              .SelectMany(p => p.Steps.SelectMany(s => GetLookupsFromStep(s, relationshipIds, lookupIds, p)))
              .ToList();
    }

    private static IEnumerable<PipelineLookup> GetLookupsFromStep(IStep step, HashSet<RelationshipId> relationshipIds, HashSet<ColumnId> lookupIds, IPipeline pipeline) =>
        step.LookupTransformSettings
            .ColumnSettings
            .Where(l => !lookupIds.Contains(l.OutputColumnId))
            .Where(l => LookupUsesRelationship(l, relationshipIds))
            .Select(l => new PipelineLookup(pipeline, step, l.OutputColumnId));

    /// <summary>
    /// One hop in the path through a dependent relationship is enough.
    /// </summary>
    private static bool LookupUsesRelationship(IHydratedLookupSettings lookupSettings, IEnumerable<RelationshipId> relationshipIds) => 
        lookupSettings.LookupPath.Any(lp => lp.RelationshipReference.RelationshipId.IsIn(relationshipIds));

    /// <summary>
    /// Lookups on surviving pipelines whose target column is itself a lookup being deleted, so the
    /// loss spreads along chains of lookups.
    /// </summary>
    private IReadOnlyList<PipelineLookup> GetDependentLookupsFromLookups(IEnumerable<IPipeline> pipelinesToDelete, IReadOnlyList<PipelineLookup> lookupsToDelete)
    {
        return AllPipelinesExcludingTargets(pipelinesToDelete)
              .SelectMany(p => p.Steps.SelectMany(s => GetLookupsToLookup(s, lookupsToDelete, p)))
              .ToList();
    }

    /// <summary>
    /// Output columns already in lookupsToDelete are skipped so each round only returns new
    /// lookups.
    /// </summary>
    private static IEnumerable<PipelineLookup> GetLookupsToLookup(IStep step, IReadOnlyList<PipelineLookup> lookupsToDelete, IPipeline pipeline) =>
        step.LookupTransformSettings
            .ColumnSettings
            .Where(l => !lookupsToDelete.Select(pl => pl.ColumnId).Contains(l.OutputColumnId))
            .Where(l => LookupReferencesDependentLookup(l, lookupsToDelete))
            .Select(l => new PipelineLookup(pipeline, step, l.OutputColumnId));

    /// <summary>
    /// A lookup setting with no target pipeline reference never matches. Otherwise both the
    /// resolved target pipeline and the target column id must equal those of a lookup being
    /// deleted.
    /// </summary>
    private static bool LookupReferencesDependentLookup(IHydratedLookupSettings lookupSettings, IEnumerable<PipelineLookup> lookupsToDelete)
    {
        var lookupTargetPipelineReference = lookupSettings.LookupPipelineReference();

        if (lookupTargetPipelineReference is null)
        {
            return false;
        }

        var lookupColumnId = GetLookupColumnId(lookupSettings);
        var lookupPipeline = lookupTargetPipelineReference.Resolve();

        return lookupsToDelete.Any(l => lookupColumnId == l.ColumnId && lookupPipeline.Equals(l.Pipeline));
    }

    /// <summary>
    /// Prefers the id of the lookup column resolved against the target pipeline's schema. It falls
    /// back to the raw ColumnId when there is no target reference or the column does not resolve.
    /// </summary>
    private static ColumnId GetLookupColumnId(IHydratedLookupSettings lookupSettings) => 
        lookupSettings.LookupPipelineReference()
                      .Safe(p => lookupSettings.LookupColumn.Resolve(p.Resolve().Schema))?.Id ??
        lookupSettings.LookupColumn.ColumnId;

    /// <summary>
    /// Union steps on surviving pipelines that union in a pipeline being deleted; evaluation is
    /// deferred until the caller's ToList.
    /// </summary>
    private IEnumerable<DependentUnionStep> GetDependentUnions(IReadOnlyList<IPipeline> pipelinesToDelete)
    {
        var unionTargets = pipelinesToDelete.ToHashSet();

        return AllPipelinesExcludingTargets(pipelinesToDelete)
              .SelectMany(p => p.Steps.OfType<IUnionStep>()
                                .Where(s => unionTargets.Contains(s.UnionSettings.UnionPipeline))
                                .Select(s => new DependentUnionStep(s, p)));
    }

    private static IEnumerable<DependentRelationship> DependentObjectsFor(IEnumerable<PipelineRelationship> relationships) => relationships.Select(r => new DependentRelationship(r.Relationship, r.FromPipeline));

    /// <summary>
    /// The step is kept only by id in the output.
    /// </summary>
    private static IEnumerable<DependentLookup> DependentObjectsFor(IEnumerable<PipelineLookup> lookups) => lookups.Select(l => new DependentLookup(l.Pipeline, l.Step.Id, l.ColumnId));

    private static IReadOnlyList<DependentManyToManyRelationship> DependentObjectsFor(IEnumerable<PipelineManyToManyRelationship> relationships) => relationships.Select(r => new DependentManyToManyRelationship(r.Relationship, r.FromPipeline)).ToList();

    private static IReadOnlyList<DependentReferenceRelationship> DependentObjectsFor(IEnumerable<PipelineReferenceRelationship> relationships) => relationships.Select(r => new DependentReferenceRelationship(r.Relationship, r.FromPipeline)).ToList();

    /// <summary>
    /// Default keeps every pipeline; an override can use the initial ids to remove the roots or
    /// others.
    /// </summary>
    protected virtual IEnumerable<IPipeline> FilterOutDeletedPipelines(IEnumerable<IPipeline> dependentPipelines, IReadOnlyList<DomainObjectId> initialPipelineIds) => dependentPipelines;

    /// <summary>
    /// Pairs a relationship with the pipeline that declares it; the same pattern is used by the
    /// next two records.
    /// </summary>
    private record PipelineRelationship(IRelationship Relationship, IPipeline FromPipeline);

    private record PipelineManyToManyRelationship(IManyToManyRelationship Relationship, IPipeline FromPipeline);

    private record PipelineReferenceRelationship(IReferenceRelationship Relationship, IPipeline FromPipeline);

    /// <summary>
    /// Identifies one lookup output column within a given step of a given pipeline.
    /// </summary>
    private record PipelineLookup(IPipeline Pipeline, IStep Step, ColumnId ColumnId);

    /// <summary>
    /// State carried between rounds of the recursive search.
    /// </summary>
    private record PipelineLookupsAndRelationships(IReadOnlyList<PipelineLookup> Lookups,
                                                   IReadOnlyList<PipelineRelationship> Relationships,
                                                   IReadOnlyList<PipelineManyToManyRelationship> ManyToManyRelationships,
                                                   IReadOnlyList<PipelineReferenceRelationship> ReferenceRelationships);
}
