/*
 * Builds the tabular relationship graph: the paths that can be walked through active tabular
 * relationships, plus the ids of relationships on competing routes to the same end. Pipelines are
 * sorted topologically, then a depth-first walk builds each node's paths by prefixing the node to
 * its children's paths. Path lists are cached per tabular reference in a dictionary shared across
 * the whole walk. Role-playing targets become leaf nodes named by their role-playing table, so
 * paths stop there. Each time a node's child paths are combined, paths sharing an end are compared
 * and relationships missing from some of them are flagged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics.TabularModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Relationship.TabularRelationships;


/// <summary>
/// Represents a utility for generating tabular relationship graphs based on provided pipelines.
/// </summary>
/// <remarks>
/// This static class contains methods related to processing pipelines and detecting paths for tabular relationship graphs.
/// It includes logic mainly for:
/// - Sorting pipelines into topological order.
/// - Detecting and building paths from pipeline relationships.
/// - Evaluating and identifying ambiguous relationships within a graph structure.
/// - Resolving associations between pipelines and relationships.
/// </remarks>
public static class TabularRelationshipGraphGenerator
{
    /// <summary>
    /// The path cache and the ambiguous set are created per call and mutated by the whole walk, so
    /// nothing carries over between calls.
    /// </summary>
    public static TabularRelationshipGraph GetTabularRelationshipGraph(IReadOnlyList<IPipeline> pipelines)
    {
        var topologicallyOrderedPipelines = new TopologicalSorter<IPipeline>(
                pipelines, GetDestinationPipelines)
            .Sort().ToList();

        var pipelinePaths = new Dictionary<string, List<Path>>();
        var ambiguousRelationshipIds = new HashSet<RelationshipId>();
        
        // SelectMany gathers every pipeline's path list, including lists for pipelines also
        // reached as children, then drops paths whose Length is 1 or less.
        var possibleRelationshipPaths = topologicallyOrderedPipelines
            .SelectMany(p => DetectPathsFromPipeline(p, pipelinePaths, ambiguousRelationshipIds))
            .Where(p => p.Length > 1)!.ToList();

        return new TabularRelationshipGraph(possibleRelationshipPaths, ambiguousRelationshipIds);
    }

    /// <summary>
    /// Edges for the topological sort: none for non-tabular pipelines, otherwise the primary key
    /// targets of active tabular relationships, with unresolved targets dropped.
    /// </summary>
    private static IEnumerable<IPipeline> GetDestinationPipelines(IPipeline pipeline)
    {
        if (!pipeline.IsPipelineForTabular())
        {
            return Enumerable.Empty<IPipeline>();
        }

        return pipeline.CubeRelationships
            .Where(r => r.IsRelationshipForTabular(pipeline) && r.IsActive)
            .Select(r => r.ResolvePrimaryKey()).NotNull();
    }

    /// <summary>
    /// A walk node: a pipeline plus the relationship and source pipeline it was reached through,
    /// which decide whether it acts as a role-playing table.
    /// </summary>
    private class PipelineNode
    {
        private readonly ICubeRelationship? _incomingRelationship;
        private readonly IPipeline? _fromPipeline;
        public readonly IPipeline Pipeline;
        
        public PipelineNode(IPipeline pipeline, ICubeRelationship? incomingRelationship, IPipeline? fromPipeline)
        {
            _incomingRelationship = incomingRelationship;
            _fromPipeline = fromPipeline;
            Pipeline = pipeline;
        }
        
        /// <summary>
        /// Role-playing nodes take the table name the incoming relationship gives from the source
        /// pipeline; others use the pipeline's derived display name.
        /// </summary>
        public string Name => IsRolePlaying
            ? _incomingRelationship!.GetRolePlayingTableName(_fromPipeline!)
            : Pipeline.DerivedPipelineName.Display.Value!;

        /// <summary>
        /// Serves as cache key and path stop: the pipeline id string, or the role-playing name,
        /// which is why AddPath tells them apart by trying to parse a Guid.
        /// </summary>
        public string TabularReference => IsRolePlaying
            ? Name
            : Pipeline.Id.ToString();

        public bool IsRolePlaying => _incomingRelationship?.IsRolePlayingRelationship() == true;
        
        public override bool Equals(object? obj) => obj is PipelineNode other && Equals(other);

        /// <summary>
        /// Two role-playing nodes match by Name; otherwise TabularReference decides. Because a
        /// role-playing node's TabularReference is its Name, GetHashCode stays consistent with
        /// this.
        /// </summary>
        private bool Equals(PipelineNode other)
        {
            return IsRolePlaying && other.IsRolePlaying
                ? Name == other.Name
                : TabularReference == other.TabularReference;
        }

        public override int GetHashCode()
        {
            return IsRolePlaying
                ? Name.GetHashCode()
                : TabularReference.GetHashCode();
        }
    }

    /// <summary>
    /// Entry point for top-level pipelines: a non-role-playing node's key is its id string, so this
    /// lookup hits the same cache entries that child visits fill.
    /// </summary>
    private static List<Path> DetectPathsFromPipeline(IPipeline pipeline, Dictionary<string, List<Path>> pipelinePaths,
        HashSet<RelationshipId> ambiguousRelationshipIds)
    {
        if (pipelinePaths.TryGetValue(pipeline.Id.ToString(), out var paths))
        {
            return paths;
        }

        return BuildOrGetPaths(new PipelineNode(pipeline, null, null),
            pipelinePaths, ambiguousRelationshipIds);
    }

    private static List<Path> DetectPathsFromPipelineNode(PipelineNode pipeline,
        Dictionary<string, List<Path>> pipelinePaths, HashSet<RelationshipId> ambiguousRelationshipIds)
    {
        if (pipelinePaths.TryGetValue(pipeline.TabularReference, out var paths))
        {
            return paths;
        }

        return BuildOrGetPaths(pipeline, pipelinePaths, ambiguousRelationshipIds);
    }

    /// <summary>
    /// Role-playing nodes get no children. A node without children yields one single-stop path,
    /// e.g. Stops [id], PipelineNames [name] and no relationships.
    /// </summary>
    private static List<Path> BuildOrGetPaths(PipelineNode pipeline,
        Dictionary<string, List<Path>> pipelinePaths, HashSet<RelationshipId> ambiguousRelationshipIds)
    {
        var children = pipeline.IsRolePlaying
            ? Enumerable.Empty<PipelineNode>()
            : GetRelationshipDestinationPipelines(pipeline.Pipeline)
                .ToList();

        var transitivePipelines = !children.Any()
            ? new List<Path>(1)
            {
                new()
                {
                    Stops = [pipeline.TabularReference],
                    PipelineNames = [pipeline.Name],
                    Relationships = []
                }
            }
            : BuildOrGetChildPaths(pipeline, pipelinePaths, ambiguousRelationshipIds, children.ToList());
        
        // Store the resolved path so it does not have to be resolved
        // in a future iteration.
        if (!pipelinePaths.ContainsKey(pipeline.TabularReference))
        {
            pipelinePaths.Add(pipeline.TabularReference, transitivePipelines);
        }
        else
        {
            // Replaces any existing entry with the list just built, since Dictionary.Add would
            // throw on a duplicate key.
            pipelinePaths[pipeline.TabularReference] = transitivePipelines;
        }

        return transitivePipelines;
    }

    /// <summary>
    /// Prefixes this node to every path of every child, so two children with two paths each give
    /// four paths. Ambiguity is then flagged among this node's paths only.
    /// </summary>
    private static List<Path> BuildOrGetChildPaths(PipelineNode pipeline,
        Dictionary<string, List<Path>> pipelinePaths,
        HashSet<RelationshipId> ambiguousRelationshipIds, List<PipelineNode> children)
    {
        var pathList = new List<Path>();
        children.ForEach(child =>
        {
            DetectPathsFromPipelineNode(child, pipelinePaths, ambiguousRelationshipIds)
                .ForEach(childPath => { AddPath(pipeline, pathList, childPath); });
        });

        FlagAmbiguousRelationships(pathList, ambiguousRelationshipIds);

        return pathList;
    }

    /// <summary>
    /// The step to the child is found by pipeline id when childPath.Start parses as a Guid,
    /// otherwise by role-playing table name. Every matching relationship id is prepended, not just
    /// one.
    /// </summary>
    private static void AddPath(PipelineNode pipeline, List<Path> pathList, Path childPath)
    {
        pathList.Add(new Path
        {
            Stops = new List<string> { pipeline.TabularReference }.Concat(childPath.Stops).ToList(),
            PipelineNames = new List<string> { pipeline.Name }.Concat(childPath.PipelineNames).ToList(),
            Relationships = Guid.TryParse(childPath.Start, out var pipelineId) 
                ? GetPathRelationship(pipeline.Pipeline, new DomainObjectId(pipelineId)).Concat(childPath.Relationships).ToList() 
                : GetPathRolePlayingRelationship(pipeline.Pipeline, childPath.Start).Concat(childPath.Relationships).ToList()
        });
    }

    /// <summary>
    /// Matches relationships considered for the source pipeline whose primary key resolves to the
    /// target id; an unresolved key yields null and never matches.
    /// </summary>
    private static IEnumerable<RelationshipId> GetPathRelationship(IPipeline fromPipeline, DomainObjectId toPipelineId)
    {
        return fromPipeline.CubeRelationships
            .Where(r => r.ConsiderRelationship(fromPipeline) && r.ResolvePrimaryKey()?.Id == toPipelineId)
            .Select(r => r.Id);
    }

    /// <summary>
    /// Matches considered role-playing relationships whose table name, as seen from the source
    /// pipeline, equals the stop name.
    /// </summary>
    private static IEnumerable<RelationshipId> GetPathRolePlayingRelationship(IPipeline fromPipeline,
        string rolePlayingName)
    {
        return fromPipeline.CubeRelationships
            .Where(r => r.ConsiderRelationship(fromPipeline) &&
                        r.IsRolePlayingRelationship() &&
                        r.GetRolePlayingTableName(fromPipeline) == rolePlayingName)
            .Select(r => r.Id);
    }

    /// <summary>
    /// Adds the ambiguous relationships from every group of paths sharing an end; the set absorbs
    /// the repeats yielded for one relationship.
    /// </summary>
    private static void FlagAmbiguousRelationships(List<Path> pathList,
        HashSet<RelationshipId> ambiguousRelationshipIds)
    {
        foreach (var ambiguousPaths in GroupAmbiguousPaths(pathList))
        {
            foreach (var ambiguousRelationship in GetAmbiguousRelationshipsFromPaths(ambiguousPaths))
            {
                if (!ambiguousRelationshipIds.Contains(ambiguousRelationship))
                {
                    ambiguousRelationshipIds.Add(ambiguousRelationship);
                }
            }
        }
    }

    /// <summary>
    /// A relationship is ambiguous when it occurs fewer times than the group has paths. For paths
    /// [r1, r3] and [r1, r4], r1 counts 2 of 2 and is kept out, while r3 and r4 count 1 and are
    /// flagged.
    /// </summary>
    private static IEnumerable<RelationshipId> GetAmbiguousRelationshipsFromPaths(IReadOnlyList<Path> pathGroup)
    {
        var allSteps = pathGroup.SelectMany(p => p.Relationships).ToList();

        return allSteps.Where(relationship =>
            allSteps.Count(r => r == relationship) < pathGroup.Count);
    }

    /// <summary>
    /// Groups paths by End and keeps only ends reached by more than one path, since a single path
    /// has nothing to conflict with.
    /// </summary>
    private static IEnumerable<IReadOnlyList<Path>> GroupAmbiguousPaths(IEnumerable<Path> pathList)
    {
        var groupByPathEnds = pathList.ToGroupedDictionary(p => p.End).Values;
        return groupByPathEnds.Where(r => r.Count > 1).Select(r => r.ToList());
    }

    /// <summary>
    /// Builds child nodes from active tabular relationships, passing the relationship and this
    /// pipeline so each child knows whether it is role-playing; the resolved primary key is used as
    /// is.
    /// </summary>
    private static IEnumerable<PipelineNode> GetRelationshipDestinationPipelines(IPipeline pipeline)
    {
        return pipeline.CubeRelationships
            .Where(r => r.IsRelationshipForTabular(pipeline) && r.IsActive)
            .Select(r => new PipelineNode(r.ResolvePrimaryKey()!, r, pipeline));
    }
}
