/*
 * Stores a template setting that names an optional parameter. The default factory starts it at
 * None, and the hydrater returns it unchanged as its hydrated form.
 */
using Pelvazo.Collections;
using ObmeDor.CalculationTemplates.Metadata.Settings;
using ObmeDor.Core.DomainModel.Parameters;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template
{
	public class CalculationTemplateParameterSetting: IHydratedCalculationTemplateSetting, ICalculationTemplateSetting
	{
		public CalculationTemplateParameterSetting(string key, Maybe<ParameterName> value)
		{
			Key = key;
			Value = value;
		}

		public string Key { get; }
		public Maybe<ParameterName> Value { get; set; }
	}
}
