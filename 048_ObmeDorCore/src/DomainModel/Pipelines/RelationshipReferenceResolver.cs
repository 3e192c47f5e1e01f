/*
 * Resolves a stored relationship reference to the current relationship state held by a provider.
 * It first looks for a cube or flexible relationship with the same id. When that id no longer
 * exists, it uses the last known state recorded in the reference to find an equivalent
 * relationship of the same kind. A cube snapshot is matched on mappings and primary key, and a
 * flexible one on name and primary key. The caller supplies pipeline equality, either directly or
 * through a pipeline reference factory. The result is null when nothing matches.
 */
using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    /// <summary>
    /// A class to resolve a <see cref="IRelationshipReferenceState"/> into an <see cref="IRelationshipState"/> using a <see cref="IRelationshipStateProvider"/>.
    /// </summary>
    [SingleInstance]
    public class RelationshipReferenceResolver
    {
        /// <summary>
        /// Resolve a relationship reference.
        /// </summary>
        /// <param name="relationshipReference">The relationship reference to resolve.</param>
        /// <param name="relationshipProvider">The relationship provider.</param>
        /// <param name="pipelineReferenceFactory">The pipeline reference factory used to compare pipelines.</param>
        /// <returns>The resolved relationship state.</returns>
        public IRelationshipState ResolveRelationshipReference(IRelationshipReferenceState relationshipReference,
            IRelationshipStateProvider relationshipProvider, IPipelineReferenceFactory pipelineReferenceFactory)
        {
            // Two pipeline reference states count as the same when the factory builds equal
            // references from them. New references are built for every comparison.
            return ResolveRelationshipReference(relationshipReference, relationshipProvider,
                (a, b) => pipelineReferenceFactory.CreatePipelineReference(a).Equals(pipelineReferenceFactory.CreatePipelineReference(b)));
        }

        /// <summary>
        /// Resolve a relationship reference.
        /// </summary>
        /// <param name="relationshipReference">The relationship reference to resolve.</param>
        /// <param name="relationshipProvider">The relationship provider.</param>
        /// <param name="isTheSamePipeline">A function used to compare two pipeline references.</param>
        /// <returns>The resolved relationship state.</returns>
        public static IRelationshipState ResolveRelationshipReference(IRelationshipReferenceState relationshipReference,
            IRelationshipStateProvider relationshipProvider, Func<IPipelineReferenceState, IPipelineReferenceState, bool> isTheSamePipeline)
        {
            // Starting from an empty IRelationshipState sequence lets cube and flexible states be
            // concatenated under a common element type. Cube states come first, so a cube
            // relationship wins over a flexible one with the same id.
            return Enumerable.Empty<IRelationshipState>()
                .Concat(relationshipProvider.CubeRelationshipStates)
                .Concat(relationshipProvider.FlexibleRelationshipStates)
                .FirstOrDefault(r => r.Id == relationshipReference.RelationshipId)
                ?? ResolveByLastKnownState(relationshipReference.LastKnownState, relationshipProvider, isTheSamePipeline);
        }

        private static IRelationshipState ResolveByLastKnownState(ILastKnownRelationshipState lastKnownState,
            IRelationshipStateProvider relationshipProvider, Func<IPipelineReferenceState, IPipelineReferenceState, bool> isTheSamePipeline)
        {
            // A cube snapshot is compared only with cube relationships, and a flexible snapshot
            // only with flexible ones.
            return lastKnownState.Match(
                cube => ResolveCubeRelationshipFallback(cube, relationshipProvider, isTheSamePipeline),
                flex => ResolveFlexibleRelationshipFallback(flex, relationshipProvider, isTheSamePipeline));
        }

        private static IRelationshipState ResolveCubeRelationshipFallback(ILastKnownCubeRelationshipState state, IRelationshipStateProvider relationshipProvider,
            Func<IPipelineReferenceState, IPipelineReferenceState, bool> isTheSamePipeline)
        {
            return relationshipProvider.CubeRelationshipStates.FirstOrDefault(r => AreEquivalent(r, state.PrimaryKey, state.MappingStates, isTheSamePipeline));
        }

        /// <summary>
        /// A cube relationship is equivalent when its mappings match the recorded mappings and its
        /// primary key is the same pipeline as the recorded one.
        /// </summary>
        private static bool
            AreEquivalent(ICubeRelationshipState relationshipState, IPipelineReferenceState primaryKey, IReadOnlyList<ILastKnownMappingState> mappings, Func<IPipelineReferenceState, IPipelineReferenceState, bool> isTheSamePipeline)
        {
            if (!MappingsAreEquivalent(relationshipState.Mappings, mappings))
                return false;
            return PrimaryKeyEquals(relationshipState, primaryKey, isTheSamePipeline);
        }

        /// <summary>
        /// The counts must match, and then every current mapping must find some equivalent recorded
        /// mapping. Duplicates are not paired off: current [A, A] against recorded [A, B] passes,
        /// because both A entries match the recorded A.
        /// </summary>
        private static bool MappingsAreEquivalent(IReadOnlyList<ICubeRelationshipMapping> left, IReadOnlyList<ILastKnownMappingState> right)
        {
            if (left.Count != right.Count)
                return false;
            return left.All(mapping => right.Any(r => r.AreEquivalent(mapping)));
        }

        private static IRelationshipState ResolveFlexibleRelationshipFallback(ILastKnownFlexibleRelationshipState state, IRelationshipStateProvider relationshipProvider,
            Func<IPipelineReferenceState, IPipelineReferenceState, bool> isTheSamePipeline)
        {
            // A relationship's name is its default-culture name or, if that is null, the name of
            // its primary-key reference. That name must equal the recorded name exactly, including
            // case, and the primary keys must match.
            return relationshipProvider.FlexibleRelationshipStates.FirstOrDefault(r =>
            (r.Name?.DefaultCultureValue ?? r.PrimaryKeyReferenceState?.Name) == state.Name
            && PrimaryKeyEquals(r, state.PrimaryKey, isTheSamePipeline)
            );
        }

        /// <summary>
        /// Two missing primary keys count as equal, while one missing and one present count as
        /// unequal. The caller's comparison runs only when both exist.
        /// </summary>
        private static bool PrimaryKeyEquals(IRelationshipState relationshipState, IPipelineReferenceState primaryKey, Func<IPipelineReferenceState, IPipelineReferenceState, bool> isTheSamePipeline)
        {
            if (relationshipState.PrimaryKeyReferenceState is null || primaryKey is null)
                return relationshipState.PrimaryKeyReferenceState is null && primaryKey is null;

            return isTheSamePipeline(relationshipState.PrimaryKeyReferenceState, primaryKey);
        }
    }
}
