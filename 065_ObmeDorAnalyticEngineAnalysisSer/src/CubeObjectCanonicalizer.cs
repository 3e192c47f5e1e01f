/*
 * Rewrites a cube object's XML in place into a comparison form, so that two serializations of the
 * same object produce the same text. PutInComparisonForm first runs the subclass's type-specific
 * pass and then CleanElement over the whole tree. CleanElement puts a "name" attribute first and
 * sorts the remaining attributes by local name, sorts child elements by local name at every depth,
 * and drops whitespace-only text nodes. RemoveTranslations and RemoveDescription are helpers that
 * subclasses call during their own pass.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.AmoExtensions;

namespace ObmeDor.AnalyticEngine.AnalysisServices;

using System.Linq;
using System.Xml.Linq;

internal abstract class CubeObjectCanonicalizer
{
    protected abstract void PutElementInComparisonForm(XElement element);

    public void PutInComparisonForm(XElement element)
    {
        PutElementInComparisonForm(element);
        // Runs after the subclass pass, so whatever that pass leaves behind is also sorted and
        // stripped of leftover whitespace.
        CleanElement(element);
    }

    protected static void CleanElement(XElement element)
    {
        ReorderXmlAttributes(element);
        ReorderXmlElements(element);
        RemoveEmptyNodes(element);
    }

    protected static void RemoveTranslations(XElement element)
    {
        var translationsRoot = element.GetTranslationsRoot();
        translationsRoot?.Remove();
    }

    protected static void RemoveDescription(XElement element)
    {
        var description = element.GetDescription();
        description?.Remove();
    }

    private static void ReorderXmlAttributes(XElement dimension)
    {
        OrderAttributesByName(dimension);

        var dimChildren = dimension.Elements();
        foreach (var child in dimChildren)
        {
            ReorderXmlAttributes(child);
        }
    }

    private static void OrderAttributesByName(XElement elem)
    {
        var attributes = elem.Attributes().ToList();
        // The snapshot list is detached from the element and each attribute is re-added through
        // SetAttributeValue, which appends it at the end. For example, attributes b, name, a come
        // back as name, a, b.
        attributes.Remove();

        var nameAttr = attributes.FirstOrDefault(a => a.Name.LocalName == "name");
        if (nameAttr != null)
        {
            attributes.Remove(nameAttr);
            elem.SetAttributeValue(nameAttr.Name, nameAttr.Value);
        }

        foreach (var attribute in attributes.OrderBy(a => a.Name.LocalName))
        {
            elem.SetAttributeValue(attribute.Name, attribute.Value);
        }
    }

    private static void ReorderXmlElements(XContainer elem)
    {
        OrderElementsByName(elem);

        var dimChildren = elem.Elements();
        foreach (var child in dimChildren)
        {
            ReorderXmlElements(child);
        }
    }

    private static void OrderElementsByName(XContainer elem)
    {
        var elements = elem.Elements().ToList();
        elements.Remove();

        // OrderBy is a stable sort, so siblings with the same local name, such as repeated
        // Attribute elements, keep their relative order. That order is the one the subclass set
        // earlier by sorting on an ID child.
        foreach (var element in elements.OrderBy(a => a.Name.LocalName))
        {
            elem.Add(element);
        }
    }

    private static void RemoveEmptyNodes(XElement element)
    {
        var emptyNodes = element.Nodes().OfType<XText>().ToList();
        foreach (var node in emptyNodes)
        {
            // Only whitespace-only text is removed, so an element's real value survives. ToList
            // snapshots the nodes before any are removed.
            if (string.IsNullOrWhiteSpace(node.Value))
            {
                node.Remove();
            }
        }

        var elements = element.Elements();
        foreach (var elem in elements)
        {
            RemoveEmptyNodes(elem);
        }
    }
}
