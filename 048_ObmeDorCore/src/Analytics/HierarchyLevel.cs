/*
 * Holds one level of a hierarchy: its own Guid id and the ColumnId of the attribute column it
 * uses.
 */
using System;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Analytics
{
    public class HierarchyLevel
    {
        public HierarchyLevel(Guid id, ColumnId columnId)
        {
            Id = id;
            AttributeId = columnId;
        }

        /// <summary>
        /// Creates a new random Guid on each call, so two levels built for the same column get
        /// different ids.
        /// </summary>
        public HierarchyLevel(ColumnId columnId) : this(Guid.NewGuid(), columnId)
        {
        }

        public Guid Id { get; set; }

        public ColumnId AttributeId
        {
            get; 
        }
    }
}
