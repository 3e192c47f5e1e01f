/*
 * Builds a calculated member that sums a set of child members. It hands the calculation's
 * children, attribute name and label to the injected creator, together with the connection info
 * passed into the constructor.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.DomainModel.Processing;
using Pelvazo.Query.QueryParts;

namespace ObmeDor.UI.Processing;

public class SumMemberDeployer(ICubeConnectionInfo cubeConnectionInfo, ISummingPelvazoCalculatedMemberUsingNamedSetsCreator summingPelvazoCalculatedMemberUsingNamedSetsCreator)
{
    public PelvazoCalculatedMember DeployAttribute(ISumMember calculation, Resource parent)
    {
        string attributeName = calculation.AttributeName;
        // The child unique names are copied into a list once before being passed on.
        IReadOnlyList<string> children = calculation.ChildrenUniqueNames.ToList();
        // Only a calculation without a parent gets a new hierarchy named after its attribute;
        // otherwise null is passed for the hierarchy.
        Hierarchy? hierarchy = calculation.Parent == null ? new Hierarchy(attributeName) : null;
        return summingPelvazoCalculatedMemberUsingNamedSetsCreator.CreateSumMemberUsingNamedSets(parent, children, attributeName, cubeConnectionInfo, hierarchy, calculation.Label);
    }
}
