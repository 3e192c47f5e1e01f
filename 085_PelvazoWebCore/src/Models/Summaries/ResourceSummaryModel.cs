/*
 * Holds a titled pair of resource details, from and to, along with the summary nodes to show. The
 * constructor's header becomes Title, and private setters keep every value fixed after
 * construction.
 */
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries;

public class ResourceSummaryModel : IResourceSummaryModel
{
    public ResourceSummaryModel(string header, IResourceDetails fromResourceDetails, IResourceDetails toResourceDetails, IEnumerable<ISummaryNode> summary)
    {
        Title = header;
        FromResourceDetails = fromResourceDetails;
        ToResourceDetails = toResourceDetails;
        SummaryNodes = summary;
    }

    public string Title { get; private set; }

    public IResourceDetails FromResourceDetails { get; private set; }

    public IResourceDetails ToResourceDetails { get; private set; }

    public IEnumerable<ISummaryNode> SummaryNodes { get; private set; }
}
