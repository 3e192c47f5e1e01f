/*
 * Turns the process scripts embedded in a ModelResource's JSON into separate ProcessScriptResource
 * resources, and passes every other resource type through unchanged. For a model, the upgrade
 * first builds a new "Scripts" ModelFolder whose parent is the model. It then reads
 * ProcessScripts.$values from the model's JsonString, drops scripts whose statement text is empty,
 * and fills the XML templates to build one resource and one search-metadata element per remaining
 * script. Each new resource gets a fresh GUID. The result returns the model XML unchanged, plus
 * the folder followed by the scripts, or nothing at all when no script survives the filter.
 */
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Pelvazo.Collections;
using ObmeDor.Core;
using Pelvazo.Serialization;
using Pelvazo.Text;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R18;

public class FromV2015P0R17AddProcessScriptResourcesUpgrader : ResourceUpgrade
{
    /// <summary>
    /// These are the resource types this upgrade can add. Their versions match the SchemaVersion
    /// attributes in the templates: 1.0 for ModelFolder and 2015.0.18 for ProcessScriptResource.
    /// </summary>
    public override IEnumerable<VersionSpecificResource> NewResources
    {
        get
        {
            return new[]
            {
                new VersionSpecificResource("ModelFolder", new Version("1.0")),
                new VersionSpecificResource("ProcessScriptResource", new Version("2015.0.18"))
            };
        }
    }

    public override Version FromVersion
    {
        get { return LegacyModellerVersion.V2015P0R17; }
    }

    public override Version ToVersion
    {
        get { return LegacyModellerVersion.V2015P0R18; }
    }

    /// <summary>
    /// The placeholders are: {0} the new resource id, used for both Id and UniqueId; {1} the
    /// display name and {2} its lower-case form; {3} the parent folder id; {4} the script's JSON
    /// Id, used as DomainId; {5} IsEnabled; {6} ExecutionPhase; {7} the XML-escaped script JSON.
    /// Created and Modified are fixed in the template and are not the time of the upgrade.
    /// </summary>
    private const string ProcessScriptResourceXmlTemplate =
        "<ProcessScriptResource>" +
          "<Properties Id=\"{0}\" UniqueId=\"{0}\" ResourceType=\"ProcessScriptResource\" " +
                      "SchemaVersion=\"2015.0.18\" SystemResource=\"false\" Licensed=\"false\" TagsUpper=\"\" IsTagRoot=\"false\" xmlns=\"urn:Schemas-Pelvazo-BI-Resource\">" +
            "<Name DefaultCulture=\"en-US\" DefaultCultureValue=\"{1}\">" +
              "<CultureStrings xmlns=\"urn:Schemas-Pelvazo-BI-LocalizableString\">" +
                "<CultureString Culture=\"en-US\" Value=\"{1}\" LowerValue=\"{2}\" />" +
              "</CultureStrings>" +
            "</Name>" +
            "<Created>2015-06-18T23:07:06.7117026Z</Created>" +
            "<Modified>2015-06-19T01:41:05.4440425Z</Modified>" +
            "<Description DefaultCulture=\"en-US\" DefaultCultureValue=\"\">" +
              "<CultureStrings xmlns=\"urn:Schemas-Pelvazo-BI-LocalizableString\">" +
                "<CultureString Culture=\"en-US\" Value=\"\" LowerValue=\"\" />" +
              "</CultureStrings>" +
            "</Description>" +
            "<Parent Id=\"{3}\" />" +
            "<ExtendedProperties TypeName=\"ObmeDor.UI.Resources.ProcessScriptResourceProperties, " +
                                 "ObmeDor.UI\">" + 
              "<ProcessScriptResourceProperties xmlns=\"\">" +
                "<DomainId>{4}</DomainId>" + 
                "<IsEnabled>{5}</IsEnabled>" +
                "<ExecutionPhase>{6}</ExecutionPhase>" + 
              "</ProcessScriptResourceProperties>" +
            "</ExtendedProperties>" +
          "</Properties>" +
          "<DeferredUpgradeVersion xmlns=\"urn:Schemas-Pelvazo-BI-Resource\">0</DeferredUpgradeVersion>" +
          "<JsonString>{7}</JsonString>" + 
        "</ProcessScriptResource>";

    /// <summary>
    /// The numbering differs from the resource template because there is no parent here: {3} is
    /// DomainId, {4} is IsEnabled and {5} is ExecutionPhase. These must stay in step with the
    /// FormatWith arguments in CreateScriptResource.
    /// </summary>
    private const string ProcessScriptSearchMetadataTemplate =
        "<SearchMetadata xmlns=\"urn:Schemas-Pelvazo-BI-Resource\">" +
          "<Properties UniqueId=\"{0}\" ResourceType=\"ProcessScriptResource\" SchemaVersion=\"2015.0.18\" TagsUpper=\"\">" +
            "<Name DefaultCulture=\"en-US\" DefaultCultureValue=\"{1}\">" +
              "<CultureStrings xmlns=\"urn:Schemas-Pelvazo-BI-LocalizableString\">" +
                "<CultureString Culture=\"en-US\" Value=\"{1}\" LowerValue=\"{2}\" />" +
              "</CultureStrings>" +
            "</Name>" +
            "<Description DefaultCulture=\"en-US\" DefaultCultureValue=\"\">" +
              "<CultureStrings xmlns=\"urn:Schemas-Pelvazo-BI-LocalizableString\">" +
                "<CultureString Culture=\"en-US\" Value=\"\" LowerValue=\"\" />" +
              "</CultureStrings>" +
            "</Description>" +
            "<PendingImportId xmlns:p3=\"http://www.w3.org/2001/XMLSchema-instance\" p3:nil=\"true\" />" +
            "<ExtendedProperties TypeName=\"ObmeDor.UI.Resources.ProcessScriptResourceProperties, ObmeDor.UI\">" +
              "<ProcessScriptResourceProperties xmlns=\"\">" +
                "<DomainId>{3}</DomainId>" +
                "<IsEnabled>{4}</IsEnabled>" +
                "<ExecutionPhase>{5}</ExecutionPhase>" +
              "</ProcessScriptResourceProperties>" +
            "</ExtendedProperties>" +
          "</Properties>" +
          "<ResourceReferences />" +
        "</SearchMetadata>";

    /// <summary>
    /// {0} is the new folder id and {1} is the model resource id, used as the parent. The name
    /// "Scripts" and IntraModelNonUniqueId are constants, so every upgraded model gets an identical
    /// folder apart from its ids.
    /// </summary>
    private const string FolderResourceXmlTemplate =
        "<folder:ModelFolder xmlns=\"urn:Schemas-Pelvazo-BI-Resource\" xmlns:folder=\"urn:Schemas-Pelvazo-BI-Folder\">" +
          "<Properties Id=\"{0}\" UniqueId=\"{0}\" ResourceType=\"ModelFolder\" SchemaVersion=\"1.0\" " +
                      "SystemResource=\"false\" Licensed=\"false\" TagsUpper=\"\" IsTagRoot=\"false\">" +
            "<Name DefaultCulture=\"en-US\" DefaultCultureValue=\"Scripts\">" +
              "<CultureStrings xmlns=\"urn:Schemas-Pelvazo-BI-LocalizableString\">" +
                "<CultureString Culture=\"en-US\" Value=\"Scripts\" LowerValue=\"scripts\" />" +
              "</CultureStrings>" +
            "</Name>" +
            "<Created>2016-08-08T04:51:52.7251208Z</Created>" +
            "<Modified>2016-08-08T04:51:52.7251208Z</Modified>" +
            "<Description DefaultCulture=\"en-US\" DefaultCultureValue=\"\">" +
              "<CultureStrings xmlns=\"urn:Schemas-Pelvazo-BI-LocalizableString\">" +
                "<CultureString Culture=\"en-US\" Value=\"\" LowerValue=\"\" />" +
              "</CultureStrings>" +
            "</Description>" +
            "<Parent Id=\"{1}\" />" +
            "<ExtendedProperties />" +
          "</Properties>" +
          "<DeferredUpgradeVersion>0</DeferredUpgradeVersion>" +
          "<folder:IntraModelNonUniqueId>Scripts 83A447E6-1549-11E5-A472-1C4F2BCBFA65</folder:IntraModelNonUniqueId>" +
        "</folder:ModelFolder>";

    /// <summary>
    /// Only {0}, the folder's resource id, is filled in. It must be the same id used in the folder
    /// resource XML.
    /// </summary>
    private const string FolderSearchMetadataTemplate =
        "<SearchMetadata xmlns:folder=\"urn:Schemas-Pelvazo-BI-Folder\" xmlns=\"urn:Schemas-Pelvazo-BI-Resource\">" +
          "<Properties UniqueId=\"{0}\" ResourceType=\"ModelFolder\" SchemaVersion=\"1.0\">" +
             "<Name DefaultCulture=\"en-US\" DefaultCultureValue=\"Scripts\">" +
              "<CultureStrings xmlns=\"urn:Schemas-Pelvazo-BI-LocalizableString\">" +
                "<CultureString Culture=\"en-US\" Value=\"Scripts\" LowerValue=\"scripts\" />" +
              "</CultureStrings>" +
            "</Name>" +
            "<Description DefaultCulture=\"en-US\" DefaultCultureValue=\"\">" +
              "<CultureStrings xmlns=\"urn:Schemas-Pelvazo-BI-LocalizableString\">" +
                "<CultureString Culture=\"en-US\" Value=\"\" LowerValue=\"\" />" +
              "</CultureStrings>" +
            "</Description>" +
            "<PendingImportId xmlns:p4=\"http://www.w3.org/2001/XMLSchema-instance\" p4:nil=\"true\" />" +
            "<ExtendedProperties />" +
          "</Properties>" +
          "<ResourceReferences />" +
        "</SearchMetadata>";

    /// <summary>
    /// Only ModelResource carries the embedded ProcessScripts. Any other resource is returned
    /// unchanged, with nothing added.
    /// </summary>
    public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
    {
        string resourceType = ResourceXml.ResourceTypeName(resourceXml);
        if (resourceType != "ModelResource")
        {
            return new ResourceUpgradeResult(resourceXml);
        }

        return CreateProcessScriptResources(resourceXml);
    }

    private static ResourceUpgradeResult CreateProcessScriptResources(XElement resourceXml)
    {
        // The folder is built first because its id becomes the Parent of every script. new Guid
        // throws if the model's ResourceId is not in a GUID format.
        NewResourceXml scriptsFolderXml = CreateScriptsFolder(new Guid(ResourceXml.ResourceId(resourceXml)));

        // Create json and xml for ProcessScriptResource objects.  Convert to list because we use it twice.
        String json = resourceXml.Element("JsonString").Value;
        // The folder id is read back from the folder's own XML, the {0} Id attribute, rather than
        // kept from CreateScriptsFolder. ToList also fixes the GUIDs: the query is lazy, so
        // enumerating it twice would make new resources with different ids.
        var processScriptResourceXml = CreateProcessScriptResources(json.ParseJsonObject().ValueAs<JsonObject>("ProcessScripts"), 
            Guid.Parse(ResourceXml.ResourceId(scriptsFolderXml.Resource)))
            .ToList();

        // If every script is empty, nothing is added, so no empty Scripts folder is created.
        // Otherwise the folder comes before its scripts in the added list.
        var addedXml = !processScriptResourceXml.Any() ? Array.Empty<NewResourceXml>() 
            : scriptsFolderXml.ToEnumerable().Concat(processScriptResourceXml);
        
        return new ResourceUpgradeResult(resourceXml, addedXml);
    }

    private static IEnumerable<NewResourceXml> CreateProcessScriptResources(JsonObject processScriptsJson, 
        Guid folderResourceId)
    {
        // Each element of the $values array is one serialized script. The query stays deferred
        // until the caller enumerates it.
        return processScriptsJson
            .ValueAs<JsonArray>("$values")
            .Values<JsonObject>()
            .Where(ScriptIsNotEmpty)    // Only upgrade nonempty scripts - prevents empty sql scripts from appearing in the results grid
            .Select(ps => CreateScriptResource(ps, folderResourceId));
    }

    private static bool ScriptIsNotEmpty(JsonObject processScript)
    {
        // A script counts as non-empty only when the Statement string inside its Statement object
        // is non-empty.
        return processScript
            .ValueAs<JsonObject>("Statement")
            .ValueAs<string>("Statement")
            .IsNotEmpty();
    }

    private static NewResourceXml CreateScriptResource(JsonObject processScript, Guid folderResourceId)
    {
        // This resource id is separate from the script's own JSON Id, which is kept as DomainId.
        var resourceId = Guid.NewGuid();

        string id = processScript.ValueAs<string>("Id");
        string executionPhase = processScript.ValueAs<string>("ExecutionPhase");

        // The name comes from the phase, for example "AfterWarehouseProcess" gives "After
        // Process", and the lower-case form is "after process". An unrecognized phase throws from
        // GetDefaultName and aborts the upgrade of this model.
        string name = GetDefaultName(executionPhase);
        string lowerName = name.ToLower(CultureInfo.InvariantCulture);

        // The value is lower-cased so that, for example, "True" is written as "true" in the XML.
        string isEnabled = processScript.ValueAs<string>("IsEnabled")
            .ToLower(CultureInfo.InvariantCulture);

        // The whole script JSON is stored as the resource's JsonString. It is escaped because it
        // is formatted into markup before parsing: a < or & in the SQL would otherwise make
        // XElement.Parse fail.
        var processScriptToken = processScript.ToString();
        string resourceXml = ProcessScriptResourceXmlTemplate.FormatWith(resourceId, name,
            lowerName, folderResourceId, id, isEnabled, executionPhase, processScriptToken.EscapeForXml());

        // The search metadata repeats the same id, name and properties, but has no parent and no
        // JSON.
        string searchMetadataXml = ProcessScriptSearchMetadataTemplate.FormatWith(resourceId, name,
            lowerName, id, isEnabled, executionPhase);

        return new NewResourceXml(XElement.Parse(resourceXml), XElement.Parse(searchMetadataXml));
    }

    private static string GetDefaultName(string executionPhaseEnumValue)
    {
        // Only these three phase values have a display name. Any other value, including null,
        // falls through to the throw.
        switch (executionPhaseEnumValue)
        {
            case "BeforeWarehouseProcess":
                return "Before Process";
            case "AfterWarehouseProcess":
                return "After Process";
            case "BeforeWarehouseStructure":
                return "Before Warehouse Structure";
        }
        
        throw new NotImplementedException();
    }

    private static NewResourceXml CreateScriptsFolder(Guid modelResourceId)
    {
        // The folder's id is new on every call. CreateProcessScriptResources reads it back from
        // the returned XML to parent the scripts.
        var resourceId = Guid.NewGuid();

        XElement resourceXml = XElement.Parse(FolderResourceXmlTemplate.FormatWith(resourceId, modelResourceId));
        XElement searchMetadataXml = XElement.Parse(FolderSearchMetadataTemplate.FormatWith(resourceId));

        return new NewResourceXml(resourceXml, searchMetadataXml);
    }

    public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion,
        IUpgradeMessageLogger logger)
    {
        throw new NotImplementedException();
    }
}
