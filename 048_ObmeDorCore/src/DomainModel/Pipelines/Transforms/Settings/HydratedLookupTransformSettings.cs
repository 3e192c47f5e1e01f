/*
 * Wraps stored lookup transform settings and hands each stored column lookup to an injected
 * hydrater, together with the relationship, parent-pipeline and reference collaborators given at
 * construction. Every read of ColumnSettings, GetColumnSettings or Dependencies hydrates again
 * from the shared state, so removals through RemoveSettings are visible at once.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public class HydratedLookupTransformSettings : IHydratedLookupTransformSettings
    {
        private LookupTransformSettings state;
        private ILookupSettingsHydrater lookupSettingsHydrater;
        private IRelationshipProviderReference relationshipProviderReference;
        private IIsParentPipelineJudge isParentPipelineJudge;
        private IPipelineReferenceFactory pipelineReferenceFactory;

        public HydratedLookupTransformSettings(LookupTransformSettings state, ILookupSettingsHydrater lookupSettingsHydrater, IRelationshipProviderReference relationshipProviderReference, IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory)
        {
            this.state = state;
            this.lookupSettingsHydrater = lookupSettingsHydrater;
            this.relationshipProviderReference = relationshipProviderReference;
            this.isParentPipelineJudge = isParentPipelineJudge;
            this.pipelineReferenceFactory = pipelineReferenceFactory;
        }

        /// <summary>
        /// Flattens the lookup dependencies of every hydrated column; each enumeration rehydrates
        /// all columns first.
        /// </summary>
        public IEnumerable<IPipelineReference> Dependencies =>
            ColumnSettings.SelectMany(s => s.LookupDependencies());


        public IReadOnlyList<IHydratedLookupSettings> ColumnSettings => state.ColumnSettings.Select(Hydrate).ToList();

        /// <summary>
        /// Returns null without calling the hydrater when the state holds no setting for the
        /// column.
        /// </summary>
        public IHydratedLookupSettings? GetColumnSettings(ColumnId columnId)
        {
            var calculationSettings = state.GetColumnSettings(columnId);
            if (calculationSettings == null)
                return null;
            
            return Hydrate(calculationSettings);
        }

        /// <summary>
        /// All hydration goes through this one call, so every column is built with the same
        /// collaborators.
        /// </summary>
        private IHydratedLookupSettings Hydrate(ILookupSettings lookupSettings)
        {
            return lookupSettingsHydrater.Hydrate(lookupSettings, relationshipProviderReference, isParentPipelineJudge, pipelineReferenceFactory);
        }
        
        public void RemoveSettings(ColumnId lookupColumnId)
        {
            state.RemoveSettings(lookupColumnId);
        }
    }
}
