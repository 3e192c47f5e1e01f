/*
 * Adds additional-source-table settings to a pipeline's SourceInfo XML when moving from V2016P0R26
 * to V2016P0R27, reading them from the pipeline's loader JSON. The base class passes the pipeline
 * id, its properties element and the parsed JSON to the protected Upgrade override. Only
 * SFromDataSourceTableLoader loaders are handled. Each explicitly selected table becomes a string
 * element holding its schema and table joined into one escaped id.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core;
using Pelvazo.Serialization;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R27;

public class FromV2016P0R26PipelineResourcePropertiesUpgrader : LegacyPipelineResourcePropertiesUpgrader
{
    private const string EscapeCharacter = "@";
    /// <summary>
    /// The delimiter is _@_. Escape doubles every @ inside a name, so a single @ between
    /// underscores can only come from the delimiter.
    /// </summary>
    private const string SchemaTableDelimiter = $"_{EscapeCharacter}_";

    protected override void Upgrade(Guid pipelineResourceId, XElement pipelineResourcePropertiesElement, JsonObject json)
    {
        var loader = json.ValueAs<JsonObject>("Loader");

        if (loader.ValueAs<string>("$type") == "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel")
        {
            var sourceInfoElement = pipelineResourcePropertiesElement.Element(XNamespace.Get("") + "SourceInfo");

            // Booleans added as XElement content are written as lowercase true or false.
            var includeTablesFromAdditionalDataSources = loader.SafeValueAs<bool>("IncludeTablesFromAdditionalDataSources");
            sourceInfoElement.Add(new XElement("IncludeTablesFromAdditionalDataSources", includeTablesFromAdditionalDataSources));

            var additionalSourceTables = loader.ValueAs<JsonObject>("AdditionalSourceTables");
            var allOtherTablesSelected = additionalSourceTables.Safe(t => t.SafeValueAs<bool>("AllOtherTablesSelected"));
            sourceInfoElement.Add(new XElement("AdditionalSourceTablesAllOtherTablesSelected", allOtherTablesSelected));

            // When AdditionalSourceTables or ExplicitTableSelection is missing, an empty array is
            // used instead, which produces an empty
            // EncodedAdditionalSourceTablesExplicitTableSelection element.
            var ets = additionalSourceTables.Safe(t => t.ValueAs<JsonObject>("ExplicitTableSelection")).Safe(t => t.ValueAs<JsonArray>("$values")) ?? new JsonArray();

            sourceInfoElement.Add(CreateExplicitTables(ets));
        }
    }

    private static XElement CreateExplicitTables(JsonArray explicitTables)
    {
        var xElement = new XElement("EncodedAdditionalSourceTablesExplicitTableSelection");

        // Each array entry, read as a JSON object, becomes one child string element, in array
        // order.
        explicitTables
            .Values<JsonObject>()
            .Select(CreateExplicitTable)
            .ForEach(xElement.Add);

        return xElement;
    }

    private static XElement CreateExplicitTable(JsonObject explicitTable)
    {
        var schema = explicitTable.ValueAs<string>("Schema");
        var table = explicitTable.ValueAs<string>("Table");
        return new XElement("string", CreateEncodedTableId(schema, table));
    }

    private static string Escape(string schemaOrTable)
    {
        return schemaOrTable.EscapeByDoubling(EscapeCharacter);
    }

    private static string CreateEncodedTableId(string schema, string table)
    {
        return $"{Escape(schema)}{SchemaTableDelimiter}{Escape(table)}";
    }

    public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
    {
        throw new NotImplementedException();
    }

    public override Version FromVersion => LegacyModellerVersion.V2016P0R26;
    public override Version ToVersion => LegacyModellerVersion.V2016P0R27;
}
