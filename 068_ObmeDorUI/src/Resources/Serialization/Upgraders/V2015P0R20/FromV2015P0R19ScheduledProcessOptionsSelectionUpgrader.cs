/*
 * Adds AllPipelinesSelected and AllDataScriptsSelected to serialized SProcessOptions JSON when
 * going from V2015P0R19 to V2015P0R20. Both values are derived from settings already present, and
 * those settings are kept.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Serialization;
using System;
using ObmeDor.Core;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R20;

public class FromV2015P0R19ScheduledProcessOptionsSelectionUpgrader : IJObjectUpgrader
{
    public Version FromVersion
    {
        get { return LegacyModellerVersion.V2015P0R19; }
    }

    public Version ToVersion
    {
        get { return LegacyModellerVersion.V2015P0R20; }
    }

    public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
        // An empty Pipelines list is taken to mean all pipelines: "$values": [] gives true, and
        // any entry gives false. Pipelines and its $values are required here.
        bool allPipelinesSelected = json.ValueAs<JsonObject>("Pipelines")
            .ValueAs<JsonArray>("$values")
            .None();

        json["AllPipelinesSelected"] = allPipelinesSelected;
        // RunProcessScripts stays in the JSON. The new flag only copies its value.
        json["AllDataScriptsSelected"] = json.SafeValueAs<bool>("RunProcessScripts");
    }

    public bool CanUpgrade(string qualifiedClassName)
    {
        return qualifiedClassName == "ObmeDor.SerializationModel.SProcessOptions, " +
                                     "ObmeDor.SerializationModel";
    }

    public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
        throw new NotImplementedException();
    }
}
