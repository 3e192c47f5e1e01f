/*
 * Builds a sequence of summary nodes for one blob.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources.Blobs;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries
{
    public interface IBlobSummaryBuilder
    {
        IEnumerable<ISummaryNode> Build(Blob item);
    }
}
