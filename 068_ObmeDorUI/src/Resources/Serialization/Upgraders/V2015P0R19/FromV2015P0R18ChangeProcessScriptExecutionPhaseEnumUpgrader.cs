/*
 * Rewrites ExecutionPhase on ProcessScriptResource and PublishedProcessScriptResource XML from the
 * three old values to "Structure" or "Data", and adds a DependsOnAllPipelines flag. The same two
 * values are written both into ProcessScriptResourceProperties in the XML and into the JSON held
 * in JsonString, so the two copies agree. Unpublished scripts whose old phase was
 * BeforeWarehouseProcess also log a warning.
 */
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Localization;
using Pelvazo.Serialization;
using System;
using System.Xml.Linq;
using ObmeDor.Core;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R19;

public class FromV2015P0R18ChangeProcessScriptExecutionPhaseEnumUpgrader : ResourceUpgrade
{
    public override Version FromVersion
    {
        get { return LegacyModellerVersion.V2015P0R18; }
    }

    public override Version ToVersion
    {
        get { return LegacyModellerVersion.V2015P0R19; }
    }

    public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
    {
        string resourceType = ResourceXml.ResourceTypeName(resourceXml);
        if (resourceType != "ProcessScriptResource" && resourceType != "PublishedProcessScriptResource")
        {
            return new ResourceUpgradeResult(resourceXml);
        }

        return UpgradeXml(resourceXml, resourceType, logger);
    }

    private static ResourceUpgradeResult UpgradeXml(XElement processScriptResourceXml, string resourceTypeName, 
        IUpgradeMessageLogger logger)
    {
        // ProcessScriptResourceProperties resets the default namespace to empty (xmlns=""), while
        // Properties and ExtendedProperties are in the resource namespace. Both namespaces are
        // needed to reach it.
        XNamespace s = XNamespace.Get("");
        XNamespace n = XNamespace.Get("urn:Schemas-Pelvazo-BI-Resource");

        XElement processScriptResourcePropertiesXml = processScriptResourceXml
            .Element(n + "Properties")
            .Element(n + "ExtendedProperties")
            .Element(s + "ProcessScriptResourceProperties");

        XElement executionPhaseXml = processScriptResourcePropertiesXml.Element("ExecutionPhase");
        string oldExecutionPhase = executionPhaseXml.Value;

        // Published copies with this phase are converted without a warning.
        if (oldExecutionPhase == "BeforeWarehouseProcess" && resourceTypeName != "PublishedProcessScriptResource")
        {
            logger.Log(new UpgradeMessage(ProcessScriptText.BeforeWarehouseProcessUpgradeWarning));
        }

        // The mapping is: BeforeWarehouseStructure gives Structure with a false flag;
        // BeforeWarehouseProcess gives Data with a false flag; AfterWarehouseProcess gives Data
        // with a true flag.
        string newExecutionPhase = GetNewExecutionPhase(oldExecutionPhase);
        executionPhaseXml.SetValue(newExecutionPhase);

        bool dependsOnAllPipelines = oldExecutionPhase == "AfterWarehouseProcess";
        // The bool is written as "true" or "false" by XElement.
        processScriptResourcePropertiesXml.Add(new XElement("DependsOnAllPipelines", dependsOnAllPipelines));

        // JsonString is in no namespace, so it is found without n.
        XElement jsonStringXml = processScriptResourceXml.Element("JsonString");

        JsonObject json = jsonStringXml.Value.ParseJsonObject();
        JsonObject updatedJson = UpgradeJson(json, newExecutionPhase, dependsOnAllPipelines);
        jsonStringXml.Value = updatedJson.ToString();

        return new ResourceUpgradeResult(processScriptResourceXml);
    }

    private static JsonObject UpgradeJson(JsonObject scriptJson, string newExecutionPhase, 
        bool dependsOnAllPipelines)
    {
        scriptJson["ExecutionPhase"] = newExecutionPhase;
        scriptJson["DependsOnAllPipelines"] = dependsOnAllPipelines;
        return scriptJson;
    }

    private static string GetNewExecutionPhase(string oldExecutionPhase)
    {
        // Any value other than BeforeWarehouseStructure, including an unrecognized one, becomes
        // "Data".
        if (oldExecutionPhase == "BeforeWarehouseStructure")
        {
            return "Structure";
        }

        return "Data";
    }

    public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion,
        IUpgradeMessageLogger logger)
    {
        throw new NotImplementedException();
    }
}
