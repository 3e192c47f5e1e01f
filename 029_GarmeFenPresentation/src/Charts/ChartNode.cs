/*
 * Describes one node in a chart by its hierarchy and member hash. The constructor derives
 * HierarchyKey once from the hierarchy text, while the level, caption, date and leaf or summary
 * flags stay settable afterwards.
 */
#nullable disable
namespace GarmeFen.Presentation.Charts
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    public class ChartNode : IChartNode
    {
        public ChartNode(string hierarchy, string memberHash)
        {
            this.Hierarchy = hierarchy;
            this.HierarchyKey = GetHierarchyKey(hierarchy);
            this.MemberHash = memberHash;
        }

        public string Hierarchy { get; }
        public int HierarchyKey { get; }
        public int LNum { get; set; }
        public string MemberHash { get; }
        public bool IsLeafMember { get; set; }
        public bool IsSummary { get; set; }
        public string Caption { get; set; }
        public DateTime? DateTime { get; set; }

        private static int GetHierarchyKey(string hierarchy)
        {
            // A null hierarchy gives key 0 instead of throwing, which the Empty node below depends
            // on.
            return hierarchy?.GetHashCode() ?? 0;
        }

        /// <summary>
        /// The shared Empty node has a null hierarchy, so its key is 0, and its member hash is the
        /// text of Hash64.Identity.
        /// </summary>
        [SuppressMessage("Style", "IDE1006", Justification = "Naming style preferred with 'Empty'")]
        public static readonly ChartNode Empty = new ChartNode(null, Pelvazo.Primitives.Hash64.Identity.ToString());
    }
}
