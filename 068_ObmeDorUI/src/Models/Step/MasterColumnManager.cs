/*
 * Resolves each column to a master column. On first use it builds a map where every column id is
 * its own master, then links ids to masters from key columns, parent columns and attribute
 * analytics, and GetMasterId follows those links to the end of the chain. Links are set in a fixed
 * order and a column keeps only its first link, so earlier sources win. The primary key is never
 * linked, and a link that would close a loop is refused, which keeps every chain finite.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;

namespace ObmeDor.UI.Models.Step
{
    internal class MasterColumnManager
    {
        private IReadOnlyList<IColumn> _columns;
        private IPipelineAnalytics _analytics;
        private IReadOnlyList<ColumnId> _keys;
        private IDictionary<ColumnId, ColumnId> _masters;

        public MasterColumnManager(IReadOnlyList<IColumn> columns, IPipelineAnalytics analytics, IReadOnlyList<ColumnId> keys)
        {
            _columns = columns;
            _analytics = analytics;
            _keys = keys;
        }

        /// <summary>
        /// Walks the chain recursively until it reaches an id that maps to itself; e.g. with A→B
        /// and B→C, GetMasterId(A) returns C. An id that is not among the columns throws from the
        /// dictionary indexer.
        /// </summary>
        public ColumnId GetMasterId(ColumnId id)
        {
            var masterId = Masters[id];
            if (Masters[masterId] != masterId)
            {
                return GetMasterId(masterId);
            }
            return masterId;
        }

        private IDictionary<ColumnId, ColumnId> Masters
        {
            get
            {
                // The map is built on first read; ToDictionary throws if two columns share an id.
                if (_masters == null)
                {
                    _masters = _columns.ToDictionary(c => c.Id, c => c.Id);

                    PopulateMasters();
                }
                return _masters;
            }
        }

        /// <summary>
        /// Order matters because UpdateMasterIfNecessary keeps the first master assigned: keys go
        /// to the primary key before parents or analytics can claim them.
        /// </summary>
        private void PopulateMasters()
        {
            SetKeyMastersToPrimaryKey();
            SetMastersForColumnsWithParents();
            SetMastersForAnalytics();
        }

        private void SetMastersForAnalytics()
        {
            _columns.Select(c => c.Id).ForEach(id =>
            {
                var analytics = _analytics.ColumnAnalytics.Get(id);
                if (analytics != null && analytics.AttributeAnalytics.Enabled)
                {
                    SetMasterForNameColumn(analytics, id);
                    SetMasterForMemberProperty(analytics, id);
                    // When the analysed column is the primary key, its additional key columns are
                    // not linked to it here.
                    if (id != _analytics.PrimaryKeyColumnId)
                    {
                        SetMastersForAdditionalKeys(analytics, id);
                    }
                }
            });
        }

        private void SetMastersForAdditionalKeys(IColumnAnalytics columnAnalytics, ColumnId id)
        {
            foreach (var kc in columnAnalytics.AttributeAnalytics.AdditionalKeyColumns)
            {
                var kid = kc.ColumnId;
                UpdateMasterIfNecessary(kid, id);
            }
        }

        private void SetMasterForNameColumn(IColumnAnalytics columnAnalytics, ColumnId id)
        {
            var nameId = columnAnalytics.AttributeAnalytics.NameColumn?.ColumnId;
            UpdateMasterIfNecessary(nameId, id);
        }

        private void SetMasterForMemberProperty(IColumnAnalytics columnAnalytics, ColumnId id)
        {
            var propertyId = columnAnalytics.AttributeAnalytics.PropertyOf?.ColumnId;
            // The direction is the reverse of the name column: here the analysed column itself is
            // linked to the column it is a property of.
            UpdateMasterIfNecessary(id, propertyId);
        }

        private void SetKeyMastersToPrimaryKey()
        {
            _keys.ForEach(k => UpdateMasterIfNecessary(k, _analytics.PrimaryKeyColumnId));
        }

        private void SetMastersForColumnsWithParents()
        {
            _columns.ForEach(c => UpdateMasterIfNecessary(c.Id, c.ParentColumnId));
        }

        private
            void UpdateMasterIfNecessary(ColumnId id, ColumnId masterId)
        {
            // Links only when both ids are known, id is still its own master, id is not the
            // primary key, and id does not appear in masterId's chain. E.g. with B→A,
            // UpdateMasterIfNecessary(A, B) is refused because it would form A→B→A.
            if (NotNullAndExist(id, masterId)
                && _masters[id] == id
                && id != _analytics.PrimaryKeyColumnId
                && !AllMasters(masterId).Contains(id))
            {
                _masters[id] = masterId;
            }
        }

        private bool NotNullAndExist(ColumnId id, ColumnId masterId)
            => id != null && masterId != null && _masters.ContainsKey(id) && _masters.ContainsKey(masterId);

        /// <summary>
        /// Yields the masters above id, excluding id itself, and relies on the map having no loops
        /// to end.
        /// </summary>
        private IEnumerable<ColumnId> AllMasters(ColumnId id)
        {
            var currentId = id;
            while (_masters[currentId] != currentId)
            {
                yield return _masters[currentId];
                currentId = _masters[currentId];
            }
        }
    }
}
