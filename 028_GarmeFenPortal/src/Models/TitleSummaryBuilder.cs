/*
 * Builds the title part of a summary: yields one category node holding the rich text's HTML, or
 * nothing when the reference, its readable resource or a non-empty HTML string is missing.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models;

[SingleInstance(As = new[] { typeof(ITitleSummaryBuilder) })]
public class TitleSummaryBuilder : ITitleSummaryBuilder
{
    public IEnumerable<ISummaryNode> Build(ResourceReference<RichTextObject>? item)
    {
        // A null item, a null ResourceForRead, a null ContentHtml and an empty ContentHtml all
        // fail this pattern and yield an empty sequence.
        if (item?.ResourceForRead is { ContentHtml: {Length: > 0} contentHtml })
        {
            yield return new CategoryNode(ResourceControlText.Label_Title, new StringNode(contentHtml));
        }
    }
}
