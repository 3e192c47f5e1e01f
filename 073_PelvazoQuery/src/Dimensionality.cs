using System.Collections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Query
{
    /// <summary>
    /// The hierarchies a set or slice group ranges over, by unique name. Two dimensionalities are
    /// equal when they name the same hierarchies, in any order.
    /// </summary>
    public sealed class Dimensionality : IEnumerable<string>, IEquatable<Dimensionality>
    {
        private const string Measures = "[Measures]";

        public Dimensionality(IEnumerable<string> hierarchyUniqueNames)
        {
            HierarchyUniqueNames = (hierarchyUniqueNames ?? Enumerable.Empty<string>()).Distinct().ToArray();
        }

        public IReadOnlyList<string> HierarchyUniqueNames { get; }

        public bool ContainsMeasures => HierarchyUniqueNames.Contains(Measures);

        /// <summary>No hierarchies (030's SlicerFilterProvider turns such sets into sub-cube filters).</summary>
        public bool IsEmpty => HierarchyUniqueNames.Count == 0;

        public bool IntersectsWith(Dimensionality other) => HierarchyUniqueNames.Intersect(other.HierarchyUniqueNames).Any();

        /// <summary>
        /// A single hierarchy that the cube marks as time.
        /// </summary>
        public bool IsTimeHierarchy(ICubeDefinition cubeDef) =>
            HierarchyUniqueNames.Count == 1 && cubeDef.IsTimeHierarchy(HierarchyUniqueNames[0]);

        /// <summary>
        /// The hierarchies' captions, comma separated (a slice group's title when it has no single set).
        /// </summary>
        public string Caption(ICubeDefinition cubeDef) => this.DimensionalityCaption(cubeDef);

        public bool Equals(Dimensionality other) =>
            other != null && HierarchyUniqueNames.Count == other.HierarchyUniqueNames.Count && !HierarchyUniqueNames.Except(other.HierarchyUniqueNames).Any();

        public override bool Equals(object obj) => Equals(obj as Dimensionality);

        public override int GetHashCode() => HierarchyUniqueNames.Aggregate(0, (hash, name) => hash ^ name.GetHashCode());

        public IEnumerator<string> GetEnumerator() => HierarchyUniqueNames.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => string.Join(", ", HierarchyUniqueNames);
    }
}
