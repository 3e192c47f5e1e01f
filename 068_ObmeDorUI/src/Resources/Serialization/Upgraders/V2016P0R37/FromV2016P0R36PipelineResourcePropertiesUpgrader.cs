using GarmeFen.Core.Resources;
using ObmeDor.Core;
using ObmeDor.SerializationModel;
using Pelvazo.Serialization;
using System.Xml.Linq;
using System;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R37;

/// <summary>
/// This is an upgrader which gets executed when deserializing/upgrading legacy Resources.
/// Upgrader will upgrade from version 2016P0R36 to version 2016P0R37 by adding SFromDataSourceTableLoader "Loader"s "AdditionalDataSources" upgrade.
/// </summary>
public class FromV2016P0R36PipelineResourcePropertiesUpgrader : LegacyPipelineResourcePropertiesUpgrader
{
	/// <summary>
	/// Keeps the XML LoaderInfo in step with the JSON loader upgrade. The flag is set only when the
	/// loader is an SFromDataSourceTableLoader. A missing Loader or LoaderInfo element is not
	/// guarded against here.
	/// </summary>
	protected override void Upgrade(Guid pipelineResourceId, XElement pipelineResourcePropertiesElement, JsonObject json)
	{
		var loader = json.ValueAs<JsonObject>("Loader");
		if (loader.ValueAs<string>("$type") == "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel")
		{
			pipelineResourcePropertiesElement.Element("LoaderInfo").SetElementValue("IncludeTablesFromAdditionalDataSources", true);
		}
	}

	public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
	{
		throw new NotImplementedException();
	}

	public override Version FromVersion => LegacyModellerVersion.V2016P0R36;
	public override Version ToVersion => LegacyModellerVersion.V2016P0R37;
}
