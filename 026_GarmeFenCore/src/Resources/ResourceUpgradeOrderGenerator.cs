/*
 * Works out the order in which resource schema upgrades run. Upgrades that declare prerequisites
 * or create new resources become segments. Each segment emits edge lines stating which
 * type-and-version action must come before another. These lines are grouped into a graph of nodes,
 * and OrderByDependencies sorts the nodes through their Prerequisites. The sorted actions come
 * first in the result, followed by a move of each registered type to its current schema version,
 * skipping any action whose type and target version are already listed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;

namespace GarmeFen.Core.Resources
{
    [SingleInstance(As = new[] { typeof(IResourceUpgradeOrderGenerator) })]
    public class ResourceUpgradeOrderGenerator : IResourceUpgradeOrderGenerator
    {
        private readonly IResourceTypeInfoManager _typeInfoManager;

        public ResourceUpgradeOrderGenerator(IResourceTypeInfoManager typeInfoManager)
        {
            _typeInfoManager = typeInfoManager;
        }

        // Duplicates are tested by Type and To only, so a type the graph already brings to its
        // current version is not added again, and every registered type ends up with an action
        // targeting its current version.
        public IEnumerable<ResourceVersionAction> Generate()
        {
            List<ResourceVersionAction> result = new List<ResourceVersionAction>();
            foreach (ResourceVersionAction action in GenerateFromDependencies(GenerateUpgradeDependencies()))
            {
                AddToUpgradeActionIfRequired(result, action);
            }

            foreach (Type t in _typeInfoManager.ResourceTypes)
            {
                AddToUpgradeActionIfRequired(result, new ResourceVersionAction(t.Name, _typeInfoManager.GetTypeInfo(t).CurrentSchemaVersion));
            }

            return result;
        }

        private static IEnumerable<ResourceVersionAction> GenerateFromDependencies(IEnumerable<ResourceUpgradeActionDependency> dependencies)
        {
            // Each node's Prerequisites holds other nodes of the same graph, built in
            // ConvertDependencyLinesToDependencyGraph, and that is what the ordering walks.
            IList<ResourceUpgradeActionDependency> orderedDependencies = dependencies.OrderByDependencies((o) => o.Prerequisites);
            foreach (ResourceUpgradeActionDependency dependency in orderedDependencies)
            {
                yield return dependency.Action;
            }
        }

        private static void AddToUpgradeActionIfRequired(List<ResourceVersionAction> actions, ResourceVersionAction action)
        {
            if (!UpgradeActionExists(actions, action))
            {
                actions.Add(action);
            }
        }

        private static bool UpgradeActionExists(List<ResourceVersionAction> actions, ResourceVersionAction action)
        {
            // A linear scan per added action, so building the result grows quadratically with the
            // number of actions.
            return actions.Any((a) => a.Type == action.Type && a.To == action.To);
        }

        // Upgrades with neither prerequisites nor new resources add no ordering constraint and are
        // left out; their types are still covered by the current-version pass in Generate.
        private IReadOnlyList<ResourceUpgradeSegment> GenerateSegments()
        {
            return _typeInfoManager.ResourceTypes.SelectMany((Type t) =>
                _typeInfoManager.GetTypeInfo(t).Upgrades.Where((u) => u.Prerequisites.Any() || u.NewResources.Any()).Select((u) =>
                    new ResourceUpgradeSegment(t.Name, u.FromVersion, u.ToVersion, u.Prerequisites, u.NewResources))).ToList();
        }

        // Every segment is expanded against the full segment list, so recursion can emit the same
        // line more than once; the conversion groups lines by action and passes each group's
        // prerequisites through Distinct.
        private IEnumerable<ResourceUpgradeActionDependency> GenerateUpgradeDependencies()
        {
            IReadOnlyList<ResourceUpgradeSegment> segments = GenerateSegments();
            IReadOnlyList<ResourceUpgradeActionDependencyLine> dependencyLines = segments.SelectMany((s) => GenerateUpgradeDependencies(segments, s)).ToList();
            IEnumerable<ResourceUpgradeActionDependencyLine> withPrereqs = dependencyLines.Concat(GetDependencyBetweenPrereqs(dependencyLines));
            return ConvertDependencyLinesToDependencyGraph(withPrereqs);
        }

        // Actions that appear only as prerequisites get a node, created on first reference, whose
        // Prerequisites list stays empty, so the returned values include them too.
        private static IEnumerable<ResourceUpgradeActionDependency> ConvertDependencyLinesToDependencyGraph(IEnumerable<ResourceUpgradeActionDependencyLine> withPrereqs)
        {
            IEnumerable<IGrouping<ResourceVersionAction, ResourceUpgradeActionDependencyLine>> dependencies = withPrereqs.GroupBy(d => d.Action).ToList();
            var actionDependencies = dependencies
                .ToDictionary(d => d.Key, d => new ResourceUpgradeActionDependency(d.Key));
            foreach (IGrouping<ResourceVersionAction, ResourceUpgradeActionDependencyLine> dependency in dependencies)
            {
                // The loop runs over the precomputed group list, not the dictionary, so adding
                // prerequisite-only nodes here does not disturb it; an existing node is reused, so
                // each action maps to one shared object.
                actionDependencies[dependency.Key]!.Prerequisites = dependency.Select((l) => l.Prerequisite).Distinct().Select((p) => actionDependencies.Get(p) ?? (actionDependencies[p] = new ResourceUpgradeActionDependency(p))).ToList();
            }

            return actionDependencies.Values;
        }

        // Chains requirements on the same type: if one line needs X at version 2 and another needs
        // X at version 3, then the action X->3 waits for the first line's action, so the lower
        // requirement is met before X moves past it.
        private static IEnumerable<ResourceUpgradeActionDependencyLine> GetDependencyBetweenPrereqs(IReadOnlyList<ResourceUpgradeActionDependencyLine> dependencyLines)
        {
            foreach (ResourceUpgradeActionDependencyLine dependencyLine in dependencyLines)
            {
                foreach (ResourceUpgradeActionDependencyLine v in dependencyLines.Where((d) => d.Prerequisite.Type == dependencyLine.Prerequisite.Type && d.Prerequisite.To > dependencyLine.Prerequisite.To))
                {
                    yield return new ResourceUpgradeActionDependencyLine(v.Prerequisite, dependencyLine.Action);
                }
            }
        }

        // Picks the segment of the prerequisite's type with the highest From below the required
        // version; with segments of X from 1 and from 3, X at version 4 maps to the one from 3 and
        // X at 2 to the one from 1, and null means no dependent upgrade leads there.
        private static ResourceUpgradeSegment? FindSegment(IReadOnlyList<ResourceUpgradeSegment> segments, VersionSpecificResource p)
        {
            return segments.Where((s) => s.Type == p.Type && s.From < p.Version).OrderByDescending(s => s.From).FirstOrDefault();
        }

        // Each line pairs an action, meaning a type moved to a target version, with an action it
        // must wait for.
        private static IEnumerable<ResourceUpgradeActionDependencyLine> GenerateUpgradeDependencies(IReadOnlyList<ResourceUpgradeSegment> segments,
            ResourceUpgradeSegment segment)
        {
            foreach (VersionSpecificResource p in segment.Prerequisites)
            {
                // When reaching the prerequisite version passes through a dependent upgrade, that
                // upgrade's lines are added too, and this upgrade still waits for the prerequisite.
                ResourceUpgradeSegment? containingSegment = FindSegment(segments, p);
                if (containingSegment != null)
                {
                    foreach (ResourceUpgradeActionDependencyLine line in GenerateUpgradeDependencies(segments, containingSegment))
                    {
                        yield return line;
                    }
                }

                yield return new ResourceUpgradeActionDependencyLine(new ResourceVersionAction(segment.Type, segment.To), new ResourceVersionAction(p.Type, p.Version));
            }

            // Created resources must exist at their stated version for this upgrade, so each one
            // becomes a prerequisite.
            foreach (VersionSpecificResource n in segment.NewResources)
            {
                yield return new ResourceUpgradeActionDependencyLine(new ResourceVersionAction(segment.Type, segment.To), new ResourceVersionAction(n.Type, n.Version));
            }

            // Another upgrade that requires a newly created type at or above the created version
            // waits for this upgrade, which brings that resource into being.
            foreach (ResourceUpgradeActionDependencyLine n in segments.Where((s) => segment.NewResources.Any((n) => s.Prerequisites.Any((p) => p.Type == n.Type && p.Version >= n.Version))).Select((s) => new ResourceUpgradeActionDependencyLine(
                 new ResourceVersionAction(s.Type, s.To),
                 new ResourceVersionAction(segment.Type, segment.To))))
            {
                yield return n;
            }

            // Upgrades needing this type at a version no higher than this segment's From run
            // first, before the type moves beyond what they require.
            foreach(ResourceUpgradeActionDependencyLine s in segments.Where((s) => s.Prerequisites.Any((p) => p.Type == segment.Type && p.Version <= segment.From)).Select((s) => new ResourceUpgradeActionDependencyLine(new ResourceVersionAction(segment.Type, segment.To),
                new ResourceVersionAction(s.Type, s.To))))
            {
                yield return s;
            }
        }

        // Graph node for one action; Prerequisites starts empty and is replaced once the lines are
        // grouped.
        [System.Diagnostics.DebuggerDisplay("{Action.Type} -> {Action.To}")]
        private class ResourceUpgradeActionDependency
        {
            public ResourceUpgradeActionDependency(ResourceVersionAction action)
            {
                Prerequisites = new List<ResourceUpgradeActionDependency>();
                Action = action;
            }

            public IReadOnlyList<ResourceUpgradeActionDependency> Prerequisites { get; set; }
            public ResourceVersionAction Action { get; }
        }

        // One edge: Action cannot run until Prerequisite has run.
        [System.Diagnostics.DebuggerDisplay("{Action.Type} -> {Action.To} needs {Prerequisite.Type} -> {Prerequisite.To}")]
        private class ResourceUpgradeActionDependencyLine
        {
            public ResourceUpgradeActionDependencyLine(ResourceVersionAction action, ResourceVersionAction prerequisite)
            {
                Prerequisite = prerequisite;
                Action = action;
            }

            public ResourceVersionAction Prerequisite { get; }
            public ResourceVersionAction Action { get; }
        }
    }
}
