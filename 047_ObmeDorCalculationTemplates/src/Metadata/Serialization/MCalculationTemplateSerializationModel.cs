using System.Collections.Generic;

namespace ObmeDor.CalculationTemplates.Metadata.Serialization
{
	/// <summary>
	/// The metadata JSON of a calculation template as written next to its Liquid file; read by
	/// <see cref="MCalculationTemplateMetadataModelDeserializer"/> after schema validation.
	/// </summary>
	public class MCalculationTemplateMetadataModel
	{
		public string NameLabelKey { get; set; }
		public string TooltipKey { get; set; }
		public string GroupLabelKey { get; set; }
		public List<MCalculationTemplateSetting> Settings { get; set; } = new();
		public MCteQuery CteQuery { get; set; }
		public bool Analytical { get; set; }
		public bool Intensive { get; set; }
	}

	public enum MCalculationTemplateSettingType
	{
		Expression,
		Parameter,
		Column,
		Array,
		Enum
	}

	/// <summary>
	/// One setting; which members apply depends on <see cref="Type"/>.
	/// </summary>
	public class MCalculationTemplateSetting
	{
		public MCalculationTemplateSettingType Type { get; set; }
		public string Key { get; set; }
		public string LabelKey { get; set; }
		public string TooltipKey { get; set; }

		// Expression
		public bool CanBeEmpty { get; set; }
		public string PlaceholderLabelKey { get; set; }
		/// <summary>Default of an expression setting, or the default value of an enum setting.</summary>
		public string DefaultValue { get; set; }

		// Column
		public bool IncludeInJoin { get; set; }

		// Array
		public List<MCalculationTemplateSetting> Items { get; set; }
		public string AddItemLabelKey { get; set; }
		public string AddItemTooltipKey { get; set; }
		public int MinimumArrayLength { get; set; }

		// Enum
		public List<MCalculationTemplateEnumValue> Values { get; set; }
	}

	public class MCalculationTemplateEnumValue
	{
		public string Value { get; set; }
		public string LabelKey { get; set; }
	}

	/// <summary>
	/// SQL scripts that define common table expressions the template joins to, with the tokens
	/// they use.
	/// </summary>
	public class MCteQuery
	{
		public List<MCteQueryComponent> Queries { get; set; } = new();
		public string[] Tokens { get; set; }
	}

	public class MCteQueryComponent
	{
		public string QueryScript { get; set; }
		public string JoinTemplate { get; set; }
	}
}
