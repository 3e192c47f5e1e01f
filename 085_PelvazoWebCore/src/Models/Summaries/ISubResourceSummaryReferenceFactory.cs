/*
 * Creates a summary reference from a resource Guid.
 */
using System;

namespace Pelvazo.Web.Core.Models.Summaries
{
    public interface ISubResourceSummaryReferenceFactory
    {
        IResourceSummaryReference Create(Guid id);
    }
}
