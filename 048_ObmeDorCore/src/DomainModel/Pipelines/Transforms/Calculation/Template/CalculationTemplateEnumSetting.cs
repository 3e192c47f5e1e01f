/*
 * Stores a template enum choice as a string under its key. It needs no separate hydrated form, so
 * the hydrater returns this same object.
 */
using Pelvazo.Collections;
using ObmeDor.CalculationTemplates.Metadata.Settings;
using ObmeDor.Core.DomainModel.Parameters;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template
{
	public class CalculationTemplateEnumSetting: IHydratedCalculationTemplateSetting, ICalculationTemplateSetting
	{
		public CalculationTemplateEnumSetting(string key, string value)
		{
			Key = key;
			Value = value;
		}

		public string Key { get; }
		public string Value { get; set; }
	}
}
