/*
 * When upgrading an SDataSource from 2016P0R40 to 2016P0R41, copies the object's
 * ProcessorArchitecture into the settings list of its LastTestConnectionSettingSummary as a
 * Key/Value entry. If the summary or its settings list cannot be reached, the object is left
 * unchanged.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using ObmeDor.SerializationModel;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R41;

public class FromV2016P0R40LastSourceSchemaTriggerSummaryUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
{
	public Version FromVersion => LegacyModellerVersion.V2016P0R40;
	public Version ToVersion => LegacyModellerVersion.V2016P0R41;

	public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
	{
		// Example: when the lookup yields null, the entry added is Key "ProcessorArchitecture",
		// Value "X64".
		var processorArchitecture = json.SafeValueAs<string>("ProcessorArchitecture") ?? "X64";

		var settings = json.SafeValueAs<JsonObject>("LastTestConnectionSettingSummary")?.SafeValueAs<JsonObject>("Settings")?.ValueAs<JsonArray>("$values");
		if (settings is null)
		{
			return;
		}

		settings.Add(new JsonObject
		{
			["Key"] = "ProcessorArchitecture",
			["Value"] = processorArchitecture
		});
	}

	public bool CanUpgrade(string qualifiedClassName)
	{
		return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
	}

	public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
	{
		throw new NotImplementedException();
	}
}
