/*
 * Builds default setting states for a calculation template from that template's metadata.
 * CalculationTemplateSettingsFactory looks up the metadata and passes each setting's metadata to
 * DefaultCalculationTemplateSettingFactory. That factory chooses the state class by metadata kind
 * and expands array metadata into MinimumArrayLength groups. CreateSettingGroup builds one more
 * group for a named array setting, ready for a caller to append.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.CalculationTemplates;
using ObmeDor.CalculationTemplates.Metadata.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template
{
	[SingleInstance(As = new[] { typeof(ICalculationTemplateSettingsFactory) })]
	public class CalculationTemplateSettingsFactory: ICalculationTemplateSettingsFactory
	{
		private ICalculationTemplates calculationTemplates;
		private DefaultCalculationTemplateSettingFactory defaultSettingFactory;

		public CalculationTemplateSettingsFactory(ICalculationTemplates calculationTemplates, DefaultCalculationTemplateSettingFactory defaultSettingFactory)
		{
			this.calculationTemplates = calculationTemplates;
			this.defaultSettingFactory = defaultSettingFactory;
		}

		public IEnumerable<ICalculationTemplateSetting> CreateFor(CalculationTemplateId templateId)
		{
			var metadata = calculationTemplates.GetMetadata(templateId);
			// Select is lazy, so the states are built when the result is enumerated. Enumerating
			// it twice builds new objects, with new group Guids.
			return metadata.Settings.Select(defaultSettingFactory.CreateSetting);
		}

		public CalculationTemplateSettingGroup CreateSettingGroup(CalculationTemplateId templateId, string settingKey)
		{
			var metadata = calculationTemplates.GetMetadata(templateId);
			// Non-array settings map to null, which leaves only array metadata to search by key.
			// First throws InvalidOperationException when no array setting has this key.
			var array = metadata.Settings.Select(s => s.Match(_ => null, _ => null, _ => null, _ => null, a => a).Maybe()).Values().First(s => s.Key == settingKey);
			return defaultSettingFactory.CreateSettingGroup(array);
		}
	}

	[SingleInstance]
	public class DefaultCalculationTemplateSettingFactory
	{
		public ICalculationTemplateSetting CreateSetting(ICalculationTemplateSettingMetadata metadata)
		{
			return metadata.Match<ICalculationTemplateSetting>(
				expression => new CalculationTemplateExpressionSetting(expression.Key, expression.DefaultValue.Or(string.Empty), new List<IPipelineReferenceState>()),
				parameter => new CalculationTemplateParameterSetting(parameter.Key, Maybe.None<DomainModel.Parameters.ParameterName>()),
				column => new CalculationTemplateColumnSetting(column.Key, Maybe.None<ILocalColumnReference>()),
				@enum => new CalculationTemplateEnumSetting(@enum.Key, @enum.DefaultValue),
				array => CreateArraySetting(array));
		}

		public CalculationTemplateSettingGroup CreateSettingGroup(IArrayCalculationTemplateSettingMetadata array)
		{
			// CreateSetting runs again for every item, so each group gets its own state objects,
			// and nested arrays expand recursively.
			var items = array.ItemSettings.Select(CreateSetting).ToArray();
			return new CalculationTemplateSettingGroup(Guid.NewGuid(), items);
		}

		private ICalculationTemplateSetting CreateArraySetting(IArrayCalculationTemplateSettingMetadata array)
		{
			// With MinimumArrayLength 2 this gives two groups, each with a distinct Guid and
			// separate item states. With 0 it gives an empty array.
			var groups = Enumerable.Range(0, array.MinimumArrayLength).Select(_ => CreateSettingGroup(array)).ToArray();
			return new CalculationTemplateArraySetting(array.Key, groups);
		}
	}
}
