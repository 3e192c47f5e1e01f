/*
 * Turns cube members, tuples, cell addresses and hierarchies of a CellSetResource into display
 * names. MemberName and HierarchyName each walk a fallback chain that starts with the cell set's
 * own renames and ends at a fixed unknown label. TupleCaption builds on MemberName, and
 * AddressCaption builds on TupleCaption.
 */
namespace GarmeFen.Portal.Models
{
    using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
    using System.Linq;
    using GarmeFen.Resources.CellSets;
    using Pelvazo.Collections;
    using Pelvazo.Query.CubeModel;
    using Pelvazo.Query.QueryParts;
    using Pelvazo.Text;

    using SafeUtils = Pelvazo.Utilities.SafeUtils;

    public static class CellSetSummaryExtensions
    {
        public static string MemberName(this CellSetResource cellSet, IPelvazoMember member)
        {
            // A rename set on the cell set wins, and only its default-culture text is used; a
            // missing rename or value gives null and moves on.
            var name = cellSet.MemberRenames.Get(member)
                ?.DefaultCultureValue;
            // Next comes the caption of the query part found by the GUID in the member's unique
            // name, then the member's caption, then three property values. The captions pass
            // through NullIfEmpty, but the property values are skipped only when null, since ??
            // does not skip empty strings.
            return name
                   ?? SafeUtils.SafeStruct(
                               member.UniqueName.SourceQueryPartGuid(),
                               guid => cellSet.Query.FindQueryPart(guid))
                           ?.Caption.NullIfEmpty()
                   ?? member.Caption.NullIfEmpty()
                   ?? member.Properties.Get("Caption")
                   ?? member.Properties.Get("MEASURE_CAPTION")
                   ?? member.Properties.Get("MEMBER_CAPTION")
                   ?? CellSetText.Label_UnknownMember;
        }

        /// <summary>
        /// A tuple's display name: its members' names (as <see cref="MemberName"/> picks them)
        /// joined with commas, as query part tuples are captioned.
        /// </summary>
        public static string TupleCaption(this CellSetResource cellSet, IPelvazoTuple tuple) =>
            tuple.Members.Select(member => cellSet.MemberName(member)).Join(", ");

        /// <summary>
        /// A cell's display name: the caption of the tuple its address is.
        /// </summary>
        public static string AddressCaption(this CellSetResource cellSet, CellAddress address) =>
            cellSet.TupleCaption(address);

        public static string HierarchyName(this CellSetResource cellSet, IPelvazoHierarchy hierarchy)
        {
            var name = cellSet.HierarchyRenames.Get(hierarchy)
                ?.DefaultCultureValue;
            // The hierarchy chain uses the same query-part lookup, then its caption, then its
            // name, and ends at the unknown-member label.
            return name
                   ?? SafeUtils.SafeStruct(
                               hierarchy.UniqueName.SourceQueryPartGuid(),
                               guid => cellSet.Query.FindQueryPart(guid))
                           ?.Caption.NullIfEmpty()
                   ?? hierarchy.Caption.NullIfEmpty()
                   ?? hierarchy.Name.NullIfEmpty()
                   ?? CellSetText.Label_UnknownMember;
        }
    }
}
