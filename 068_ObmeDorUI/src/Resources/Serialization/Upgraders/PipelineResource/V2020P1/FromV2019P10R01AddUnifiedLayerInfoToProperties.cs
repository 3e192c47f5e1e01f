/*
 * Copies the unified layer's resource id and default-culture name from a pipeline's JSON into the
 * model resource's XML properties when moving from V2019P10R01 to V2020P1. Upgrade finds the first
 * SCommonOutputStep under Steps.$values and reads its CdmSettings.Template. From that template it
 * takes ResourceId and the Translations entry whose Culture is default. Each lookup is held in a
 * Maybe value, and the XML is written only in the final Do.
 */
#nullable disable
using System;
using System.Linq;
using System.Xml.Linq;
using Pelvazo.Collections;
using Pelvazo.Collections.MaybeLinq;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2020P1
{
	public class FromV2019P10R01AddUnifiedLayerInfoToProperties : PipelineResourcePropertiesUpgrader
	{
		public override Version FromVersion => PipelineResourceVersion.V2019P10R01;

		public override Version ToVersion => PipelineResourceVersion.V2020P1;

		protected override void Upgrade(Guid modelResourceId, XElement modelResourcePropertiesElement, JsonObject json)
		{
			var values =
				json.SafeValueAs<JsonObject>("Steps")?.SafeValueAs<JsonArray>("$values")?.OfType<JsonObject>();

			// Despite its name, this holds the Template object under the output step's
			// CdmSettings, not the step itself, and both ResourceId and Name are read from that
			// template.
			var commonOutputStep =
				values
					.MaybeNullOrEmpty()
					.Bind(values =>
						values
							.FirstOrNone(jo => jo.SafeValueAs<string>("$type") == "ObmeDor.SerializationModel.SCommonOutputStep, ObmeDor.SerializationModel")
							.Select(jo => jo.SafeValueAs<JsonObject>("CdmSettings")?.SafeValueAs<JsonObject>("Template")));

			var resourceId =
				commonOutputStep
					.Select(jo => jo.SafeValueAs<string>("ResourceId"));

			var translatedLayerNames =
				commonOutputStep
					.Select(jo =>
						jo.SafeValueAs<JsonObject>("Name")?.SafeValueAs<JsonObject>("Translations")?.SafeValueAs<JsonArray>("$values"));

			var defaultTranslation =
				translatedLayerNames
					.Bind(ja =>
						ja.OfType<JsonObject>().FirstOrNone(jo => jo.SafeValueAs<string>("Culture") == "default"));

			var unifiedLayerName =
				defaultTranslation
					.Select(jo => jo.SafeValueAs<string>("Value"));

			// SelectMany pairs the two Maybe values, so the UnifiedLayerInfo element with its
			// ResourceId and Name children is written only when both an id and a default name were
			// found; otherwise the XML is left as it was.
			resourceId.SelectMany(resourceId => unifiedLayerName, (resourceId, name) => (resourceId, name))
				.Do(
					info =>
					{
						var unifiedLayerInfoElement = modelResourcePropertiesElement.GetOrCreateElement("UnifiedLayerInfo");

						unifiedLayerInfoElement.GetOrCreateElement("ResourceId").Value =
							info.resourceId;

						unifiedLayerInfoElement.GetOrCreateElement("Name").Value =
							info.name;
					});
		}

		protected override void Downgrade(XElement pipelineResourcePropertiesElement)
		{
			throw new NotImplementedException();
		}
	}
}
