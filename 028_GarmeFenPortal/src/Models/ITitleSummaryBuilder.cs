/*
 * Builds summary nodes for a title given as a reference to a rich text object resource.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models
{
    public interface ITitleSummaryBuilder
    {
        IEnumerable<ISummaryNode> Build(ResourceReference<RichTextObject> item);
    }
}
