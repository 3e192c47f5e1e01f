/*
 * Creates one calculated member for a parent resource from child unique names, a hierarchy name
 * and parent hierarchy, a cube connection and a label.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.UI.Resources;
using Pelvazo.Query.QueryParts;

namespace ObmeDor.UI.Processing;

public interface ISummingPelvazoCalculatedMemberUsingNamedSetsCreator
{
    PelvazoCalculatedMember CreateSumMemberUsingNamedSets(
        Resource parentResource,
        IReadOnlyList<string> childUniqueNames,
        string hierarchyName,
        ICubeConnectionInfo cubeConnectionInfo,
        Hierarchy parentHierarchy,
        string label);
}
