/*
 * Builds the summary for a rich text object: its shared property nodes, then one category showing
 * the HTML content when that content is non-empty. The attribute registers the class for
 * RichTextObject, and Build wraps the nodes through the factory.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Models.Summaries;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Text;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models
{
    [ImplementationFor(typeof(RichTextObject))]
    public class RichTextSummaryBuilder : ResourceSummaryBuilder<RichTextObject>
    {
        private readonly IResourcePropertiesSummaryBuilder _propertiesBuilder;
        private readonly IResourceNodeFactory _resourceNodeFactory;

        public RichTextSummaryBuilder(IResourcePropertiesSummaryBuilder propertiesBuilder, IResourceNodeFactory resourceNodeFactory)
        {
            _propertiesBuilder = propertiesBuilder;
            _resourceNodeFactory = resourceNodeFactory;
        }

        /// <summary>
        /// The resource provider argument is not used here.
        /// </summary>
        protected override IResourceNode Build(RichTextObject item, ISummaryResourceProvider resourceProvider)
        {
            return _resourceNodeFactory.Create(item, ResourceSummary(item));
        }

        private IEnumerable<ISummaryNode> ResourceSummary(RichTextObject item)
        {
            return _propertiesBuilder.Build(item.Properties).Concat(BuildSummary(item));
        }

        private static IEnumerable<ISummaryNode> BuildSummary(RichTextObject richText)
        {
            // With empty content the sequence yields nothing, and the summary holds only the
            // property nodes.
            if (richText.ContentHtml.IsNotEmpty())
            {
                yield return new CategoryNode(ResourceSummaryText.Label_RichTextContent,
                    new StringNode(richText.ContentHtml));
            }
        }
    }
}
