/*
 * Turns a Blob resource into a sequence of summary nodes; the interface carries the
 * RegisterAllImplementations attribute.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources.Blobs;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.Blobs
{
    [RegisterAllImplementations]
    public interface IBlobResourceSummaryBuilder
    {
        IEnumerable<ISummaryNode> Build(Blob resource);
    }
}
