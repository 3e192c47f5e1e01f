using GarmeFen.Core.Contents;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    /// <summary>
    /// The content builder of solution resources. Written from its callers: SolutionContentBuilder
    /// implements it (and is also registered as the ITypedContentBuilder keyed by SolutionResource);
    /// SolutionsProvider builds installed solution content from custom solution resources with it.
    /// </summary>
    public interface ISolutionContentBuilder : ITypedContentBuilder
    {
    }
}
