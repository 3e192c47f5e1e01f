/*
 * Adds a PipelineDependencies element to the ProcessScriptResourceProperties of
 * ProcessScriptResource and PublishedProcessScriptResource XML. It is built from the JSON in
 * JsonString, which must already have the V2015P0R21 shape: Statement.PipelineTokens and
 * ExplicitPipelineDependencies holding objects with PipelineReference and ScriptModifiesPipeline.
 * Statement tokens come first and explicit dependencies follow, each becoming an
 * XmlSerializableProcessScriptPipelineReference with a Pipeline child and a flag. The JSON itself
 * is not modified.
 */
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Pelvazo.Collections;
using ObmeDor.Core;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R22;

public class FromV2015P0R21ProcessScriptResourcePropertiesUpgrader : ResourceUpgrade
{
    public override Version FromVersion
    {
        get { return LegacyModellerVersion.V2015P0R21; }
    }

    public override Version ToVersion
    {
        get { return LegacyModellerVersion.V2015P0R22; }
    }

    public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
    {
        string resourceType = ResourceXml.ResourceTypeName(resourceXml);
        if (resourceType != "ProcessScriptResource" && resourceType != "PublishedProcessScriptResource")
        {
            return new ResourceUpgradeResult(resourceXml);
        }

        // The JSON is only read. JsonString is left exactly as it was.
        JsonObject json = GetJson(resourceXml);
        return UpgradeXml(resourceXml, json);
    }

    private static ResourceUpgradeResult UpgradeXml(XElement processScriptResourceXml,
        JsonObject json)
    {
        // The properties element declares xmlns="", so it is in no namespace, while its ancestors
        // are in the resource namespace.
        XNamespace s = XNamespace.Get("");
        XNamespace n = XNamespace.Get("urn:Schemas-Pelvazo-BI-Resource");

        processScriptResourceXml
            .Element(n + "Properties")
            .Element(n + "ExtendedProperties")
            .Element(s + "ProcessScriptResourceProperties")
            .Add(CreatePipelineDependencies(json));

        return new ResourceUpgradeResult(processScriptResourceXml);
    }

    private static JsonObject GetJson(XElement resourceXml)
    {
        return resourceXml.Element("JsonString").Value.ParseJsonObject();
    }

    private static XElement CreatePipelineDependencies(JsonObject json)
    {
        var pipelineReferencesXml = new XElement("PipelineDependencies");
        // ForEach enumerates the deferred query once, adding each reference in order.
        CreatePipelineReferences(json).ForEach(pipelineReferencesXml.Add);
        return pipelineReferencesXml;
    }

    private static IEnumerable<XElement> CreatePipelineReferences(JsonObject json)
    {
        IEnumerable<XElement> dependencies = json
            .ValueAs<JsonObject>("Statement")
            .ValueAs<JsonObject>("PipelineTokens")
            .ValueAs<JsonArray>("$values")
            .Values<JsonObject>()
            .Select(CreateScriptPipelineReference);

        // No duplicates are removed: a pipeline referenced both by the statement and explicitly
        // appears twice.
        var explicitDependencies = json.SafeValueAs<JsonObject>("ExplicitPipelineDependencies");
        if (explicitDependencies != null)
        {
            return dependencies.Concat(explicitDependencies
                .ValueAs<JsonArray>("$values")
                .Values<JsonObject>()
                .Select(CreateScriptPipelineReference));
        }

        return dependencies;
    }

    /// <summary>
    /// The output looks like
    /// &lt;XmlSerializableProcessScriptPipelineReference&gt;&lt;Pipeline&gt;&lt;ResourceId&gt;…&lt;/ResourceId&gt;&lt;Name&gt;…&lt;/Name&gt;&lt;/Pipeline&gt;&lt;ScriptModifiesPipeline&gt;false&lt;/ScriptModifiesPipeline&gt;&lt;/XmlSerializableProcessScriptPipelineReference&gt;,
    /// with the bool written in lower case.
    /// </summary>
    private static XElement CreateScriptPipelineReference(JsonObject json)
    {
        var scriptPipelineReference = new XElement("XmlSerializableProcessScriptPipelineReference");
        scriptPipelineReference.Add(CreatePipelineReference(json.ValueAs<JsonObject>("PipelineReference")));
        scriptPipelineReference.Add(new XElement("ScriptModifiesPipeline", json.ValueAs<bool>("ScriptModifiesPipeline")));
        return scriptPipelineReference;
    }

    private static XElement CreatePipelineReference(JsonObject json)
    {
        // Only ResourceId and Name are copied from the reference. Any other properties it holds
        // are not written.
        var pipelineReferenceXml = new XElement("Pipeline");
        pipelineReferenceXml.Add(new XElement("ResourceId", json.ValueAs<string>("ResourceId")));
        pipelineReferenceXml.Add(new XElement("Name", json.ValueAs<string>("Name")));
        return pipelineReferenceXml;
    }

    public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion,
        IUpgradeMessageLogger logger)
    {
        throw new NotImplementedException();
    }
}
