/*
 * Stores a template setting that names an optional local column. It starts as None from the
 * default factory, and the hydrater uses it unchanged.
 */
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template
{
	public class CalculationTemplateColumnSetting: IHydratedCalculationTemplateSetting, ICalculationTemplateSetting
	{
		public CalculationTemplateColumnSetting(string key, Maybe<ILocalColumnReference> value)
		{
			Key = key;
			Value = value;
		}

		public string Key { get; }
		public Maybe<ILocalColumnReference> Value { get; set; }
	}
}
