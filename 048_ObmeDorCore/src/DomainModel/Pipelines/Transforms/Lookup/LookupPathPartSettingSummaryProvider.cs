/*
 * Builds a summary of a lookup path part's relationship settings. The outer provider wraps the
 * result of a nested provider, which is created per call and given the same parameter resolver.
 * The nested provider branches on the relationship's current state: a cube relationship becomes a
 * list of foreign and primary column id pairs, and a flexible one has its root clause group
 * summarized by RelationshipClauseSettingSummaryProvider. The primary key id comes from the last
 * known state, not the current one.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.SummaryModel;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup
{
    public class LookupPathPartSettingSummaryProvider
    {
        private readonly IParameterResolver parameterResolver;

        public LookupPathPartSettingSummaryProvider(IParameterResolver parameterResolver)
        {
            this.parameterResolver = parameterResolver;
        }

        public LookupPathPartSettingSummary SummarizeSettings(ILookupPathPart settings)
        {
            return new LookupPathPartSettingSummary(new RelationshipReferenceSettingSummaryProvider(parameterResolver).SummarizeSettings(settings.RelationshipReference));
        }

        private class RelationshipReferenceSettingSummaryProvider
        {
            private readonly IParameterResolver parameterResolver;

            public RelationshipReferenceSettingSummaryProvider(IParameterResolver parameterResolver)
            {
                this.parameterResolver = parameterResolver;
            }

            public RelationshipReferenceSettingSummary SummarizeSettings(IRelationshipReference reference)
            {
                // Match takes one handler per state kind, cube first and flexible second; only the
                // flexible handler needs the parameter resolver, so it is the one instance method.
                var lastKnownStateSummary = reference.CurrentState.Match<ILastKnownRelationshipStateSummary>(SummarizeSettingsForLastKnownCubeRelationshipState,
                    SummarizeSettingsForLastKnownFlexibleRelationshipState);
                return new RelationshipReferenceSettingSummary(reference.LastKnownState.PrimaryKey.Safe(p => p.Id.ToString()), lastKnownStateSummary);

            }

            private static LastKnownCubeRelationshipStateSettingSummary SummarizeSettingsForLastKnownCubeRelationshipState(ILastKnownCubeRelationshipState state)
            {
                return new LastKnownCubeRelationshipStateSettingSummary(state.MappingStates.Select(SummarizeSettingsForMapping).ToList());
            }

            private static CubeRelationshipMappingsSummary SummarizeSettingsForMapping(ILastKnownMappingState mapping)
            {
                // The null-conditional reads give null for either id when its column has no
                // ColumnId, instead of throwing.
                return new CubeRelationshipMappingsSummary(mapping.ForeignKey.ColumnId?.Value, mapping.PrimaryKey.ColumnId?.Value);
            }

            private ILastKnownRelationshipStateSummary SummarizeSettingsForLastKnownFlexibleRelationshipState(ILastKnownFlexibleRelationshipState state)
            {
                // A fresh clause summary provider is built for each flexible state it summarizes.
                var provider = new RelationshipClauseSettingSummaryProvider(new ParameterSettingSummaryProvider(), parameterResolver);
                return new LastKnownFlexibleRelationshipStateSummary(provider.SummarizeSettings(state.RootClauseGroup));
            }
        }
    }
}
