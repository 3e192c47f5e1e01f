/*
 * Declares a contract for building a missing-members result, mapping or clearing a mapping on
 * single tree nodes, and applying mappings or removing broken formatting and missing objects in
 * bulk.
 */
using System.Collections.Generic;
using Pelvazo.Query.UI.DimensionTree;

namespace GarmeFen.Portal.Controls.UserControls.Resolutions;

public interface IMissingMembersContext {
    MissingMembersResult BuildMissingMembers();
    /// <summary>
    /// Returns a sequence of nodes rather than a single node.
    /// </summary>
    IEnumerable<MissingMemberTreeNode> MapMember(DimensionTreeConnectionInfo connectionInfo, MissingMemberTreeNode node, TabDropInfo dropInfo);
    IEnumerable<MissingMemberTreeNode> ClearMapping(DimensionTreeConnectionInfo connectionInfo, MissingMemberTreeNode node);
    void ApplyMemberMappings();
    void RemoveBrokenFormatting();
    void RemoveAllMissingObjects();
}
