namespace Pelvazo.Web.Core.Models.Summaries
{
    /// <summary>
    /// Gives, for a summary reference, the factory of references to its sub-resources.
    /// </summary>
    public interface ISubResourceSummaryReferenceFactoryVisitor : IResourceSummaryReferenceVisitor<ISubResourceSummaryReferenceFactory>
    {
    }
}
