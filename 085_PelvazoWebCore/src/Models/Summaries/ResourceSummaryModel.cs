using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries;

/// <summary>
/// Pairs a title with the details of the from and to resources and the summary nodes. Its values
/// are set only in the constructor.
/// </summary>
public class ResourceSummaryModel : IResourceSummaryModel
{
    public ResourceSummaryModel(string title, IResourceDetails fromResourceDetails, IResourceDetails toResourceDetails, IEnumerable<ISummaryNode> summaryNodes)
    {
        Title = title;
        FromResourceDetails = fromResourceDetails;
        ToResourceDetails = toResourceDetails;
        SummaryNodes = summaryNodes;
    }

    public string Title { get; private set; }

    public IResourceDetails FromResourceDetails { get; private set; }

    public IResourceDetails ToResourceDetails { get; private set; }

    public IEnumerable<ISummaryNode> SummaryNodes { get; private set; }
}
