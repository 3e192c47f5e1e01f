using System.Collections.Generic;
using ObmeDor.Core.Analytics;

namespace ObmeDor.Ssas.Tabular.DomainModels
{
    /// <summary>
    /// A hierarchy as the modeller defines it for a tabular table: its levels name the table's columns in order.
    /// </summary>
    public class ModellerHierarchy
    {
        public ModellerHierarchy(string name, string description, string modellerId, IReadOnlyList<ModellerHierarchyLevel> levels)
        {
            Name = name;
            Description = description;
            ModellerId = modellerId;
            Levels = levels;
        }

        public ModellerHierarchy(string name, string description, HierarchyId id, IReadOnlyList<ModellerHierarchyLevel> levels)
            : this(name, description, id.ToString(), levels)
        {
        }

        public string Name { get; }
        public string Description { get; }
        public string ModellerId { get; }
        public IReadOnlyList<ModellerHierarchyLevel> Levels { get; }
    }

    /// <summary>
    /// One level of a hierarchy: the column it shows and its zero-based position.
    /// </summary>
    public class ModellerHierarchyLevel
    {
        public ModellerHierarchyLevel(string columnName, int ordinal)
        {
            ColumnName = columnName;
            Ordinal = ordinal;
        }

        public string ColumnName { get; }
        public int Ordinal { get; }
    }
}
