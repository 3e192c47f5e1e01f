/*
 * Builds the HTML tooltip text for a pivot table header cell. GetTooltip finds the header's node
 * in the current cell set snapshot and skips spacers. It then gathers text parts for the node's
 * member: a link hint, then either the source query part's description (for query members) or the
 * cube member's caption and user-defined properties, then a sign-flip note. Parts that have
 * nothing to say return null, and the collected parts go through NotNull and are joined with blank
 * lines.
 */
#region

using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.CellSets;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Helpers;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Connections;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.XpressionGrid;

#endregion

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables {
    public class PivotTableHeaderTooltips {
        private readonly CellSetResource Resource;
        private readonly ICellSetSnapshotProvider SnapshotProvider;

        public PivotTableHeaderTooltips(CellSetResource resource, ICellSetSnapshotProvider snapshotProvider) {
            Resource = resource;
            SnapshotProvider = snapshotProvider;
        }

        public string GetTooltip(ClientHeader header) {
            // Yields an empty tooltip when the provider returns nothing or a snapshot that is not
            // a CellSetSnapshot, because only that type is used to locate header nodes.
            var ss = SnapshotProvider.GetSnapshot() as CellSetSnapshot;
            if (ss == null)
                return string.Empty;
            var node = ss.FindHeaderNode(header);
            // Headers with no matching node, and spacer nodes, get an empty string instead of a
            // member description.
            return node == null || node.NodeValue.IsSpacer ? string.Empty : GetMemberToolTip(node.NodeValue.Member).ToHtml();
        }

        /// <summary>
        /// A QueryMember takes its text from the query part it came from; any other member is
        /// looked up in the cube definition by unique name.
        /// </summary>
        private string GetMemberToolTip(IPelvazoMember member) =>
            (member is QueryMember
                ? GetPelvazoMemberToolTipParts((QueryMember)member)
                : GetCubeMemberToolTipParts(member)).NotNull().Join("\n\n");

        private IEnumerable<string> GetPelvazoMemberToolTipParts(QueryMember member) {
            yield return LinkAttributeTooltip(member);
            var qp = Resource.Query.FindQueryPart(member.SourceQueryPartId);
            if (qp != null && qp.Description.IsNotEmpty())
                yield return qp.Description.Value;
            yield return AdjustmentTooltip(member);
        }

        private IEnumerable<string> GetCubeMemberToolTipParts(IPelvazoMember headerMember) {
            yield return LinkAttributeTooltip(headerMember);
            // With no connection or cube definition, member stays null, so only the link and
            // sign-flip parts are produced.
            var cubeDef = Resource.Connection?.GetCubeDef();
            var member = cubeDef?.GetFullyPopulatedMember(headerMember.UniqueName);

            if (member != null && member.Caption.IsNotEmpty()) {
                yield return member.Caption;
                // Each user-defined property becomes one "Caption: Value" line, for example
                // "Region: North", all inside a single paragraph.
                yield return member.UserDefinedPropertyValues(cubeDef).Select(value => value.Caption + ": " + value.Value).Join("\n");
            }
            yield return AdjustmentTooltip(headerMember);
        }

        private string LinkAttributeTooltip(IPelvazoMember member) {
            // A member without a hierarchy cannot be matched to a link attribute annotation.
            if (member.Hierarchy.IsNullOrEmpty())
                return null;
            var lcd = Resource.Connection?.GetCubeDef()?.GetLinkAttributeAnnotation(member.Hierarchy);
            return lcd == null ? null : PivotTableText.Tooltip_CtrlClickToFollowLink;
        }

        /// <summary>
        /// The check tests whether the member itself is in the query's SignFlips collection.
        /// </summary>
        private string AdjustmentTooltip(IPelvazoMember member) => Resource.Query.SignFlips.Contains(member) ? PivotTableText.Tooltip_IsSignFlipped : null;
    }
}
