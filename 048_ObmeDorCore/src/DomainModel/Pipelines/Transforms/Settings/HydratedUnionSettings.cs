/*
 * Wraps a UnionSettings state object and adds a resolved view of the union pipeline. The stored
 * reference state is turned into a reference by the injected factory and resolved to a pipeline on
 * each read. Column mapping reads and edits pass straight through to the state. Two lookups filter
 * the mappings by the column id on the union side or on the in side.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public class HydratedUnionSettings
        :
            IHydratedUnionSettings
    {
        private readonly UnionSettings state;

        private readonly IPipelineReferenceFactory pipelineReferenceFactory;

        public HydratedUnionSettings(UnionSettings state, IPipelineReferenceFactory pipelineReferenceFactory)
        {
            this.state = state;
            this.pipelineReferenceFactory = pipelineReferenceFactory;
        }

        /// <summary>
        /// Resolves again on every access, and the null-conditional gives null when no reference is
        /// produced.
        /// </summary>
        public IPipeline UnionPipeline => UnionPipelineReference?.Resolve();

        /// <summary>
        /// Builds a new reference from the stored state on each read instead of caching one, so a
        /// change made through SetUnionPipeline shows on the next read.
        /// </summary>
        public IPipelineReference UnionPipelineReference => state.UnionPipeline.Safe(pipelineReferenceFactory.CreatePipelineReference);

        public void SetUnionPipeline(IPipelineReferenceState unionPipeline) => state.UnionPipeline = unionPipeline;

        public IReadOnlyList<IUnionMapping> ColumnSettings => state.ColumnSettings;

        public IUnionMapping GetColumnSettings(ColumnId columnId) => state.GetColumnSettings(columnId);

        public void AddSettings(IUnionMapping settings) => state.AddSettings(settings);

        public void RemoveSettings(IUnionMapping settings) => state.RemoveSettings(settings);

        public void RemoveSettings(IEnumerable<ColumnId> columnIds) => state.RemoveSettings(columnIds);

        public IEnumerable<IUnionMapping> GetMatchingMappingsAgainstUnionColumn(ColumnId unionColumnId)
        {
            // ToList copies the matches at call time, so later AddSettings or RemoveSettings calls
            // do not change the returned sequence.
            return  ColumnSettings
                .Where(m => GetUnionColumnId(m) == unionColumnId)
                .ToList();
        }

        public IEnumerable<IUnionMapping> GetMatchingMappingsAgainstInColumn(ColumnId inColumnId)
        {
            return ColumnSettings
                .Where(m => GetInColumnId(m) == inColumnId)
                .ToList();
        }

        /// <summary>
        /// Host-side-only mappings carry no union column and yield null here, just as
        /// union-side-only mappings yield null in GetInColumnId.
        /// </summary>
        internal static ColumnId GetUnionColumnId(IUnionMapping unionMapping) =>
            unionMapping.Match<ColumnId>(
                bothSideUnionMapping => bothSideUnionMapping.UnionColumnId,
                hostSideOnlyUnionMapping => null,
                unionSideOnlyUnionMapping => unionSideOnlyUnionMapping.UnionColumnId);

        internal static ColumnId GetInColumnId(IUnionMapping unionMapping) =>
            unionMapping.Match<ColumnId>(
                bothSideUnionMapping => bothSideUnionMapping.InColumnId,
                hostSideOnlyUnionMapping => hostSideOnlyUnionMapping.InColumnId,
                unionSideOnlyUnionMapping => null);
    }
}
