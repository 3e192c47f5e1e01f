/*
 * Defines a collapsible summary node for one dashboard cell, carrying its display name, folder
 * path, localized type name and icon class. It also defines a comparer that matches cells between
 * two summaries. Two cells match exactly when both their names and their type names agree, and
 * their children are compared in order.
 */
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using Pelvazo.Text;
using System.Collections.Generic;
using System.Linq;

namespace GarmeFen.Portal.Models {
    [UsedInTypeScript]
    public class DashboardCellNode : CollapsibleNode {
        public DashboardCellNode(string name, string path, string typeName, string iconClass, IEnumerable<ISummaryNode> children)
            : base(children) {
            Name = name;
            Path = path;
            TypeName = typeName;
            IconClass = iconClass;
        }

        public DashboardCellNode(string name, string path, string typeName, string iconClass, params ISummaryNode[] children)
            : this(name,path,typeName,iconClass, children.AsEnumerable()) {}

        public string Name { get; set; }
        public string Path { get; set; }
        public string TypeName { get; set; }
        public string IconClass { get; set; }

        [CustomTypeScriptType("'dashboardCellNodeHeader'")]
        public override string HeaderTemplateName {
            get { return "dashboardCellNodeHeader"; }
        }

        /// <summary>
        /// Builds a new node with the same four properties and the given children. This lets a copy
        /// carry a different child list while the original node keeps its own.
        /// </summary>
        public override ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
        {
            return new DashboardCellNode(Name,Path,TypeName,IconClass,children);
        }
    }

    public class DashboardCellNodeComparer : SummaryNodeComparer<DashboardCellNode> {
        public override MatchConfidence IsMatch(DashboardCellNode from, DashboardCellNode to)
        {
            // Path and IconClass are not compared, so a cell whose resource sits in another folder
            // still matches when its name and type name agree.
            if (from.Name!=to.Name || from.TypeName!=to.TypeName)
            {
                return MatchConfidence.None;
            }
            return MatchConfidence.Exact;
        }

        /// <summary>
        /// Child order is significant for every cell node.
        /// </summary>
        public override bool AreChildrenOrdered(DashboardCellNode node)
        {
            return true;
        }
    }

}
