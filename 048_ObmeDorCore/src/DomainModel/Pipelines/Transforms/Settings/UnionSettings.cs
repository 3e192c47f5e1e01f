/*
 * Holds a union transform's reference to the pipeline being unioned in, plus per-column union
 * mappings in a keyed collection. Mappings can be added, looked up by column id, and removed
 * either one mapping at a time or by a batch of column ids.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public class UnionSettings : IWarehouseTransformSettings
    {
        private readonly ColumnSettingsCollection<IUnionMapping> _settings;

        /// <summary>
        /// Leaves UnionPipeline null until it is assigned.
        /// </summary>
        public UnionSettings()
        {
            _settings = new ColumnSettingsCollection<IUnionMapping>();
        }

        public UnionSettings(IPipelineReferenceState unionPipeline, IEnumerable<IUnionMapping> mappings)
        {
            _settings = new ColumnSettingsCollection<IUnionMapping>(mappings);
            UnionPipeline = unionPipeline;
        }

        public IPipelineReferenceState UnionPipeline { get; set; }

        /// <summary>
        /// Returns the collection object itself, so it reflects later additions and removals.
        /// </summary>
        public IReadOnlyList<IUnionMapping> ColumnSettings => _settings;

        public void AddSettings(IUnionMapping settings)
        {
            _settings.Add(settings);
        }

        public void RemoveSettings(IUnionMapping settings)
        {
            _settings.Remove(settings);
        }

        /// <summary>
        /// Walks columnIds once and removes the mapping for each id in turn.
        /// </summary>
        public void RemoveSettings(IEnumerable<ColumnId> columnIds)
        {
            columnIds.ForEach(id => { _settings.Remove(id); });
        }

        public IUnionMapping GetColumnSettings(ColumnId columnId)
        {
            return _settings.Get(columnId);
        }
    }
}
