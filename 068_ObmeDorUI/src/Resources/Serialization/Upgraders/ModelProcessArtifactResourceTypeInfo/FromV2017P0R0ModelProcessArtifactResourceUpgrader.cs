/*
 * Resets a model process artifact's EvaluationResult to an empty ConfigurationLastProcessedTimes
 * holding no processed times, and tags it with that type through the TypeName attribute.
 */
using System.Xml.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Text.Xml;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.ModelProcessArtifactResourceTypeInfo
{
    public class FromV2017P0R0ModelProcessArtifactResourceUpgrader
    {
        public XElement Upgrade(XElement resourceXml)
        {
            // If Artifact or EvaluationResult is missing, each step below is skipped and the XML
            // is returned unchanged.
            var evaluationResultElement = resourceXml.GetElement("Artifact")?.GetElement("EvaluationResult") as XElement;
            // RemoveAll drops child nodes and attributes, so any old TypeName is cleared before
            // the new one is set.
            evaluationResultElement?.RemoveAll();
            evaluationResultElement?.Add(
                new XElement("ConfigurationLastProcessedTimes",
                    new XElement("ProcessedTimes")));
            evaluationResultElement?.SetAttributeValue("TypeName", "ObmeDor.UI.Resources.ConfigurationLastProcessedTimes, ObmeDor.UI");

            return resourceXml;
        }
    }
}
