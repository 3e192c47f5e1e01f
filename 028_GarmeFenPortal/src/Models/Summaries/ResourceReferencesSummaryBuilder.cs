/*
 * Summarises a list of referenced resources. It skips any reference whose resource properties are
 * null and concatenates the single-node summaries of the rest in input order.
 */
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.Summaries;

public class ResourceReferencesSummaryBuilder
{
    private readonly ResourceReferenceSummaryBuilder resourceReferenceSummaryBuilder;

    public ResourceReferencesSummaryBuilder(ResourceReferenceSummaryBuilder resourceReferenceSummaryBuilder)
    {
        this.resourceReferenceSummaryBuilder = resourceReferenceSummaryBuilder;
    }

    public System.Collections.Generic.IEnumerable<ISummaryNode> Build(
        ResourceProperties referencingResource, 
        System.Collections.Generic.IEnumerable<IResourceReference> resources
    )
    {
        // The filter runs before the builder, which reads ResourceProperties to get the icon. For
        // example, three references where the second has no properties yield two nodes.
        return resources.Where(HasProperties).SelectMany(item => resourceReferenceSummaryBuilder.Build(referencingResource, item));
    }
    
    private static bool HasProperties(IResourceReference resource)
    {
        return resource.ResourceProperties is not null;
    }
}
