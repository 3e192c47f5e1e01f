/*
 * Plain data shapes for chart selections sent from the client: single nodes with their member
 * hashes, and intersections that pair a major and a minor node.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;

namespace GarmeFen.Presentation.Charts.Commands
{
    [UsedInTypeScript]
    public class ChartNodeSelection
    {
        public string NodeHash { get; set; }
        public IEnumerable<string> MemberHashes { get; set; }
    }

    [UsedInTypeScript]
    public class ChartIntersectionSelection
    {
        public ChartNodeSelection MajorNode { get; set; }
        public ChartNodeSelection MinorNode { get; set; }
    }

    [UsedInTypeScript]
    public class ClientChartSelections
    {
        public IEnumerable<ChartNodeSelection> Nodes { get; set; }
        public IEnumerable<ChartIntersectionSelection> Intersections { get; set; }

        /// <summary>
        /// True when either list has an element. Both lists must be non-null, because
        /// Enumerable.Any throws on null.
        /// </summary>
        public bool Any => Nodes.Any() || Intersections.Any();
    }
}
