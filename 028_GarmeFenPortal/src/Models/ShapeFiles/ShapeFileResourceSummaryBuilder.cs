/*
 * Summarises a shape file as its common property nodes, followed either by its features or, when
 * the file is not a valid shape, by a single invalid-file message. For a valid file the key
 * property name comes first, then one collapsible node per feature. Each feature node is titled by
 * that feature's key property value and lists every property of the feature.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Shapes;
using GarmeFen.Resources.Shapes;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.ShapeFiles;

[ImplementationFor(typeof(ShapeFile))]
public class ShapeFileResourceSummaryBuilder : ResourceSummaryBuilder<ShapeFile>
{
    private readonly IResourcePropertiesSummaryBuilder propertiesBuilder;
    private readonly IResourceNodeFactory resourceNodeFactory;

    public ShapeFileResourceSummaryBuilder(
        IResourcePropertiesSummaryBuilder propertiesBuilder,
        IResourceNodeFactory resourceNodeFactory
    )
    {
        this.propertiesBuilder = propertiesBuilder;
        this.resourceNodeFactory = resourceNodeFactory;
    }

    protected override IResourceNode Build(ShapeFile item, ISummaryResourceProvider resourceProvider)
    {
        return resourceNodeFactory.Create(item, ResourceSummary(item));
    }

    private IEnumerable<ISummaryNode> ResourceSummary(ShapeFile item)
    {
        foreach (ISummaryNode node in propertiesBuilder.Build(item.Properties))
            yield return node;

        if (item.IsValidShape)
        {
            yield return new PropertyNode(
                ShapeText.Label_KeyProperty,
                [new ValueNode(item.KeyProperty)]
            );

            foreach (Feature feature in item.FeatureCollection.Features)
            {
                // A feature whose key property value is null is titled with the null label
                // instead. ToArray materialises the child list, so the feature's properties are
                // read when this node is built rather than later.
                yield return new BasicCollapsibleNode(
                    feature.Properties[item.KeyProperty] ?? ShapeText.Label_Null,
                    FeatureResourceSummary(feature).ToArray()
                );
            }
        }
        else
        {
            yield return new ValueNode(
                ShapeText.Label_InvalidFile
            );
        }
    }

    private static IEnumerable<ISummaryNode> FeatureResourceSummary(Feature feature)
    {
        // Properties appear in the dictionary's enumeration order, and each null value is shown as
        // the null label.
        foreach (KeyValuePair<string, string?> property in feature.Properties)
        {
            yield return new PropertyNode(
                property.Key,
                [new ValueNode(property.Value ?? ShapeText.Label_Null)]
            );
        }
    }
}
