/*
 * Rewrites the unique names of calculated member instance members in cell set XML when moving
 * between versions 54 and 55. A private query finds each PelvazoCalculatedMemberInstanceMember
 * element that has a UniqueName child, a SourceQueryPartId value and a CalculatedMember child with
 * an Id. For each one it builds two reference strings. Upgrade swaps the instance reference, built
 * from the source query part id, for the resource reference, built from the calculated member id.
 * Downgrade does the opposite swap. Both edit the UniqueName values of the passed XML and return
 * that same element.
 */
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Serialization;

namespace GarmeFen.Resources.CellSets.BackwardsCompatibility;

public class CellSetResourceV55Upgrade : ResourceUpgrade
{
    public override Version FromVersion => new (54, 0);
    public override Version ToVersion => new (55, 0);

    public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger,
        IResourceXmlProvider resourceXmlProvider)
    {
        // String.Replace swaps every occurrence of the instance reference inside the name. A name
        // that does not contain it keeps its old value.
        foreach (var calculatedMemberInstancenceReference in CalculatedMemberInstanceMembers(resourceXml))
        {
            calculatedMemberInstancenceReference.UniqueNameElement.Value =
                calculatedMemberInstancenceReference.UniqueNameElement.Value.Replace(
                    calculatedMemberInstancenceReference.InstanceReference,
                    calculatedMemberInstancenceReference.ResourceReference);
        }

        return new ResourceUpgradeResult(resourceXml);
    }

    public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion,
        IUpgradeMessageLogger logger)
    {
        // This is the mirror of Upgrade, turning resource references back into instance references
        // so that older readers see the earlier form.
        foreach (var calculatedMemberInstancenceReference in CalculatedMemberInstanceMembers(resourceXml))
        {
            calculatedMemberInstancenceReference.UniqueNameElement.Value =
                calculatedMemberInstancenceReference.UniqueNameElement.Value.Replace(
                    calculatedMemberInstancenceReference.ResourceReference,
                    calculatedMemberInstancenceReference.InstanceReference);
        }

        return new ResourceUpgradeResult(resourceXml);
    }

    private static IEnumerable<CalculatedMemberInstanceReference> CalculatedMemberInstanceMembers(XElement resourceXml)
    {
        // Matching is on local name only, so the element is found whatever its namespace, at any
        // depth. The child lookups below use unqualified names.
        var references = resourceXml.Descendants()
            .Where(e => e.Name.LocalName == "PelvazoCalculatedMemberInstanceMember")
            .Select(member =>
            {
                var uniqueNameElement = member.Element("UniqueName");
                var sourceQueryPartId = member.ElementValue("SourceQueryPartId");
                var calculatedMemberId = member.Element("CalculatedMember")?.AttributeValue("Id");

                // A member that lacks any of the three parts yields null instead of stopping the
                // upgrade. The NotNull call below receives those entries along with the rest.
                if (uniqueNameElement == null || sourceQueryPartId == null || calculatedMemberId == null)
                {
                    return null;
                }

                return new CalculatedMemberInstanceReference(
                    uniqueNameElement,
                    sourceQueryPartId,
                    calculatedMemberId);
            });

        return references.NotNull();
    }

    private class CalculatedMemberInstanceReference
    {
        public CalculatedMemberInstanceReference(XElement uniqueNameElement, string sourceQueryPartId,
            string calculatedMemberId)
        {
            UniqueNameElement = uniqueNameElement;
            // Doubled braces produce literal braces around the id. For source query part id abc
            // and calculated member id 7, the instance reference is PelvazoMemberMarker:{abc} and
            // the resource reference is PelvazoCalcMemberMarker:7, with no braces.
            InstanceReference = $"{QueryConstants.PelvazoMemberMarker}:{{{sourceQueryPartId}}}";
            ResourceReference = $"{QueryConstants.PelvazoCalcMemberMarker}:{calculatedMemberId}";
        }

        public XElement UniqueNameElement { get; }
        public string InstanceReference { get; }
        public string ResourceReference { get; }
    }
}
