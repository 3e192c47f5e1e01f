/*
 * Describes one hierarchy of a dimension: its id, localized name and description, flags, and an
 * ordered list of levels that each point at a column. CopyFrom rebuilds the hierarchy from
 * override data by looking up level names in a pipeline schema. It reuses existing level objects
 * for columns that are already present, so those levels keep their Guid ids.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Analytics
{
    public class HierarchyAnalytics : IHierarchyAnalytics
    {
        public HierarchyAnalytics()
        {
        }

        /// <summary>
        /// Chains to the two-argument constructor, so Enabled is also true here.
        /// </summary>
        public HierarchyAnalytics(HierarchyId id,
                                  LocalizableString name,
                                  LocalizableString hierarchyAttributeName) : this(id, name)
        {
            HierarchyAttributeName = hierarchyAttributeName;
        }

        public HierarchyAnalytics(HierarchyId id,
                                  LocalizableString name)
        {
            Id      = id;
            Name    = name;
            Enabled = true;
        }

        /// <summary>
        /// The levels are enumerated once into a private list, so the sequence is not held after
        /// construction.
        /// </summary>
        public HierarchyAnalytics(HierarchyId id,
                                  LocalizableString name,
                                  LocalizableString description,
                                  bool enabled,
                                  [InstantHandle] IEnumerable<HierarchyLevel> levels,
                                  bool forceNatural)
        {
            Id            = id;
            Name          = name;
            Enabled       = enabled;
            Description   = description;
            _levels       = levels.ToList();
            ForceNatural  = forceNatural;
        }

        public HierarchyId Id { get; private set; }

        /// <summary>
        /// Exposes the live list, so it reflects later SetLevels or CopyFrom changes.
        /// </summary>
        public IReadOnlyList<HierarchyLevel> Levels => _levels;

        public void SetLevels(IEnumerable<HierarchyLevel> levels)
        {
            _levels.Init(levels);
        }

        public LocalizableString? HierarchyAttributeName { get; private set; }

        public bool Enabled { get; set; }

        public bool ForceNatural { get; set; }

        public LocalizableString Name { get; private set; } = LocalizableString.Empty;

        public LocalizableString Description { get; private set; } = LocalizableString.Empty;

        public void CopyFrom(HierarchyAnalyticsOverrides hierarchy, IPipelineTableSchema pipelineSchema)
        {
            Id = hierarchy.Id;
            Name = hierarchy.Name.Clone();
            Description = hierarchy.Description.Clone();

            // Always clears the attribute name and turns the hierarchy on, whatever they were
            // before, and leaves ForceNatural unchanged.
            HierarchyAttributeName = null;
            Enabled = true;

            // Built before the list is cleared so existing levels can be reused. ToDictionary
            // throws if two current levels share an AttributeId.
            var levelLookup = Levels.ToDictionary(l => l.AttributeId);
            _levels.Clear();
            foreach (var levelName in hierarchy.Levels)
            {
                var column = pipelineSchema.GetColumnByName(new DomainModel.DatabaseName(levelName));
                // Level names that match no column in the schema are skipped, so the hierarchy can
                // end up with fewer levels than the override lists.
                if (column is null)
                    continue;

                // Example: levels exist for columns A and B, and the override lists B then C. B
                // keeps its existing level and Guid, C gets a new level, and A is dropped.
                _levels.Add(levelLookup.Get(column.Id) ?? new HierarchyLevel(column.Id));
            }
        }


        private readonly List<HierarchyLevel> _levels = new();
    }
}
