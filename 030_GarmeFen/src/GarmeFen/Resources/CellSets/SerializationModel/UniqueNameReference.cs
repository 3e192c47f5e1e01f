using System;
using System.Collections.Generic;
using System.Linq;

using Pelvazo.Primitives;

namespace GarmeFen.Resources.CellSets.SerializationModel
{
    /// <summary>
    /// A member (or hierarchy) unique name as stored.
    /// </summary>
    public class UniqueNameReference : TypedString, IComparable<UniqueNameReference>
    {
        public UniqueNameReference(string value) : base(value)
        {
        }

        public int CompareTo(UniqueNameReference other) => CompareTo<UniqueNameReference>(other);
    }

    /// <summary>
    /// A tuple of members as stored: their unique names in the tuple's order. Ordered and equal
    /// member by member, so tuples can be kept in sorted sets.
    /// </summary>
    public class MemberTuple : TypedList<UniqueNameReference>, IComparable<MemberTuple>, IComparable
    {
        private readonly UniqueNameReference[] members;

        public MemberTuple(IEnumerable<UniqueNameReference> members)
        {
            this.members = members.ToArray();
        }

        protected override IReadOnlyList<UniqueNameReference> WrappedList => members;

        public int CompareTo(MemberTuple other)
        {
            if (other is null) return 1;
            for (var i = 0; i < Math.Min(Count, other.Count); i++)
            {
                var c = this[i].CompareTo(other[i]);
                if (c != 0) return c;
            }
            return Count.CompareTo(other.Count);
        }

        int IComparable.CompareTo(object obj) => CompareTo(obj as MemberTuple);

        public override bool Equals(object obj) => obj is MemberTuple other && CompareTo(other) == 0;

        public override int GetHashCode() => members.Aggregate(17, (h, m) => h * 31 + m.GetHashCode());
    }

    /// <summary>
    /// A selected chart cell: the major and the minor node's tuples (the cell's tuple is the first
    /// followed by the second).
    /// </summary>
    public record CellSelection : IComparable<CellSelection>
    {
        public MemberTuple Tuple1 { get; init; }

        public MemberTuple Tuple2 { get; init; }

        public int CompareTo(CellSelection other)
        {
            if (other is null) return 1;
            var c = Comparer<MemberTuple>.Default.Compare(Tuple1, other.Tuple1);
            return c != 0 ? c : Comparer<MemberTuple>.Default.Compare(Tuple2, other.Tuple2);
        }
    }

    /// <summary>
    /// A chart's selected data: major nodes, minor nodes and cells.
    /// </summary>
    public record DataSelection
    {
        public SortedSet<MemberTuple> MajorNodes { get; init; } = [];

        public SortedSet<MemberTuple> MinorNodes { get; init; } = [];

        public SortedSet<CellSelection> Cells { get; init; } = [];
    }

    internal static class UniqueNameConversion
    {
        public static UniqueNameReference ToSerializedUniqueName(this string uniqueName) => new UniqueNameReference(uniqueName);
    }
}
