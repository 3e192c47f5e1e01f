// Stand-in for Microsoft.AnalysisServices.Tabular (TOM, not served), written from this code base's callers: the
// owned object collections of the tabular model. Adding sets the object's parent; removing detaches it and marks
// it removed. Named collections find objects by name and refuse a second object of the same name. Enumeration
// walks a snapshot, so callers may remove while they enumerate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AnalysisServices.Tabular
{
    public abstract class MetadataObjectCollection<T, P> : ICollection<T>
        where T : MetadataObject
        where P : MetadataObject
    {
        private readonly List<T> _items = new List<T>();

        internal MetadataObjectCollection(P parent)
        {
            Parent = parent;
        }

        public P Parent { get; }

        public int Count => _items.Count;

        public bool IsReadOnly => false;

        public T this[int index] => _items[index];

        public virtual void Add(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            item.LeaveCollection();
            item.Attach(Parent, RemoveObject);
            _items.Add(item);
        }

        public bool Remove(T item)
        {
            if (item == null || !_items.Remove(item))
            {
                return false;
            }

            item.Detach();
            return true;
        }

        public void RemoveAt(int index)
        {
            Remove(_items[index]);
        }

        public void Clear()
        {
            foreach (var item in _items.ToArray())
            {
                Remove(item);
            }
        }

        public bool Contains(T item) => _items.Contains(item);

        public int IndexOf(T item) => _items.IndexOf(item);

        public void CopyTo(T[] array, int arrayIndex) => _items.CopyTo(array, arrayIndex);

        /// <summary>
        /// Enumeration walks a copy of the list, so adding or removing inside a foreach does not
        /// throw here. Real TOM collections throw InvalidOperationException in that case, so code
        /// that removes while it loops must copy the collection first, for example with ToList.
        /// </summary>
        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)_items.ToArray()).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal bool RemoveObject(MetadataObject item) => item is T typed && Remove(typed);
    }

    public abstract class NamedMetadataObjectCollection<T, P> : MetadataObjectCollection<T, P>
        where T : NamedMetadataObject
        where P : MetadataObject
    {
        internal NamedMetadataObjectCollection(P parent) : base(parent)
        {
        }

        public T this[string name] =>
            Find(name) ?? throw new KeyNotFoundException($"The collection has no object named '{name}'.");

        public T Find(string name) => this.FirstOrDefault(i => string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase));

        public bool ContainsName(string name) => Find(name) != null;

        public override void Add(T item)
        {
            if (item != null && item.Name != null && Find(item.Name) is { } existing && !ReferenceEquals(existing, item))
            {
                throw new ArgumentException($"The collection already has an object named '{item.Name}'.");
            }

            base.Add(item);
        }

        public bool Remove(string name)
        {
            var item = Find(name);
            return item != null && Remove(item);
        }
    }

    public sealed class AnnotationCollection : NamedMetadataObjectCollection<Annotation, MetadataObject>
    {
        internal AnnotationCollection(MetadataObject parent) : base(parent) { }
    }

    public sealed class TableCollection : NamedMetadataObjectCollection<Table, Model>
    {
        internal TableCollection(Model parent) : base(parent) { }
    }

    public sealed class ColumnCollection : NamedMetadataObjectCollection<Column, Table>
    {
        internal ColumnCollection(Table parent) : base(parent) { }
    }

    public sealed class MeasureCollection : NamedMetadataObjectCollection<Measure, Table>
    {
        internal MeasureCollection(Table parent) : base(parent) { }
    }

    public sealed class HierarchyCollection : NamedMetadataObjectCollection<Hierarchy, Table>
    {
        internal HierarchyCollection(Table parent) : base(parent) { }
    }

    public sealed class LevelCollection : NamedMetadataObjectCollection<Level, Hierarchy>
    {
        internal LevelCollection(Hierarchy parent) : base(parent) { }
    }

    public sealed class PartitionCollection : NamedMetadataObjectCollection<Partition, Table>
    {
        internal PartitionCollection(Table parent) : base(parent) { }
    }

    public sealed class RelationshipCollection : NamedMetadataObjectCollection<Relationship, Model>
    {
        internal RelationshipCollection(Model parent) : base(parent) { }
    }

    public sealed class ModelRoleCollection : NamedMetadataObjectCollection<ModelRole, Model>
    {
        internal ModelRoleCollection(Model parent) : base(parent) { }
    }

    public sealed class TablePermissionCollection : NamedMetadataObjectCollection<TablePermission, ModelRole>
    {
        internal TablePermissionCollection(ModelRole parent) : base(parent) { }
    }

    public sealed class ColumnPermissionCollection : NamedMetadataObjectCollection<ColumnPermission, TablePermission>
    {
        internal ColumnPermissionCollection(TablePermission parent) : base(parent) { }
    }

    public sealed class ModelRoleMemberCollection : NamedMetadataObjectCollection<ModelRoleMember, ModelRole>
    {
        internal ModelRoleMemberCollection(ModelRole parent) : base(parent) { }
    }

    public sealed class DataSourceCollection : NamedMetadataObjectCollection<DataSource, Model>
    {
        internal DataSourceCollection(Model parent) : base(parent) { }
    }

    public sealed class CalculationItemCollection : NamedMetadataObjectCollection<CalculationItem, CalculationGroup>
    {
        internal CalculationItemCollection(CalculationGroup parent) : base(parent) { }
    }
}
