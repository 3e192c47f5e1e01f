/*
 * Stores a repeatable template setting: an array setting is keyed by Key and holds a list of
 * groups, and each group pairs a Guid Id with its own nested settings.
 */
using System;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template
{
	public class CalculationTemplateArraySetting: ICalculationTemplateSetting
	{
		public CalculationTemplateArraySetting(string key, IReadOnlyList<CalculationTemplateSettingGroup> groups)
		{
			Key = key;
			Groups = groups;
		}

		public string Key { get; }
		/// <summary>
		/// It is settable because the hydrated array wrapper replaces the whole list when it adds
		/// or removes groups.
		/// </summary>
		public IReadOnlyList<CalculationTemplateSettingGroup> Groups { get; set; }
	}

	public class CalculationTemplateSettingGroup
	{
		public CalculationTemplateSettingGroup(Guid id, IReadOnlyList<ICalculationTemplateSetting> settings)
		{
			Id = id;
			Settings = settings;
		}

		public Guid Id { get; }
		public IReadOnlyList<ICalculationTemplateSetting> Settings { get; }
	}
}
