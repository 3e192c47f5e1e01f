namespace Pelvazo.Query.QueryParts
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Serialization;
	using GarmeFen.Core.Resources;
	using Pelvazo.Attributes;
	using Pelvazo.Collections;

	/// <summary>
	/// One use of an expression template: the reference to the template resource and the values given
	/// for its fields (query parts, strings, numbers), keyed by field name. What the fields are, the
	/// default field and the calculation order come from the template itself.
	/// </summary>
	[Serializable]
	public class ExpressionTemplateInstance
	{
		private static readonly IDictionary<string, ExpressionTemplateField> NoFields = new Dictionary<string, ExpressionTemplateField>();

		public ResourceReference<ExpressionTemplate> TemplateResource { get; set; }

		/// <summary>
		/// The field values; each value is written with its runtime type.
		/// </summary>
		public SerializableDictionary<string, object> InstanceValues { get; set; } = new SerializableDictionary<string, object>();

		/// <summary>
		/// Fields offered as parameters of the resource holding this instance.
		/// </summary>
		public SerializableDictionary<string, ResourceTemplateField> TemplateFieldValues { get; set; } = new SerializableDictionary<string, ResourceTemplateField>();

		[ForXmlSerializationOnly]
		public ExpressionTemplateInstance()
		{
		}

		public ExpressionTemplateInstance(ResourceReference<ExpressionTemplate> templateResource)
		{
			TemplateResource = templateResource;
		}

		private ExpressionTemplate Template => TemplateResource?.ResourceForRead;

		[XmlIgnore]
		public IDictionary<string, ExpressionTemplateField> Fields => Template?.TemplateFields ?? NoFields;

		[XmlIgnore]
		public string DefaultField => Template?.DefaultField;

		[XmlIgnore]
		public FieldType DefaultFieldType => Template?.DefaultFieldType ?? FieldType.None;

		[XmlIgnore]
		public TemplateType TemplateType => Template?.Type ?? TemplateType.None;

		[XmlIgnore]
		public bool IsReferenceTemplate => Template?.ReferenceTemplate ?? false;

		/// <summary>How the reference templates of the template's toggle group are switched on (028's applicators).</summary>
		public ToggleType ReferenceTemplateToggleType => Template?.ReferenceTemplateToggleType ?? default;

		public string ReferenceTemplateToggleGroupId => Template?.ReferenceTemplateToggleGroupId;

		/// <summary>The template's second dimension field, which takes dropped time members (028's applicators).</summary>
		public string SecondaryField => Template?.SecondaryDimensionField;

		[XmlIgnore]
		public uint CalculationOrder => Template?.CalculationOrder ?? 0;

		[XmlIgnore]
		public bool CustomCalculationOrder => Template?.CustomCalculationOrder ?? false;

		/// <summary>The template's place among the reference templates applied to one part (lowest first).</summary>
		[XmlIgnore]
		public int ReferenceOrder => Template?.ReferenceOrder ?? 0;

		/// <summary>The template's summary is taken over the leaves of the axis set, not its members as shown.</summary>
		[XmlIgnore]
		public bool SummaryOverLeaves => Template?.SummaryOverLeaves ?? false;

		/// <summary>The template's format string, or the key of the field whose value gives the format.</summary>
		[XmlIgnore]
		public string FormatString => Template?.FormatString;

		[XmlIgnore]
		public string FormatField => Template?.FormatField;

		/// <summary>The template's values are HTML (028's editors sanitise them, its views render them as HTML).</summary>
		[XmlIgnore]
		public bool IsHtml => Template?.IsHtml ?? false;

		[XmlIgnore]
		public IEnumerable<KeyValuePair<string, ResourceTemplateField>> ResourceTemplateFields => TemplateFieldValues;

		public object GetInstanceValue(string key) =>
			key != null && InstanceValues.TryGetValue(key, out var value) ? value : null;

		public void SetInstanceValue(string key, object value) => InstanceValues[key] = value;

		public void ClearInstanceValue(string key) => InstanceValues.Remove(key);

		/// <summary>
		/// A generated field (e.g. "Value2") takes the type of the field whose key starts it ("Value").
		/// </summary>
		public FieldType GetFieldType(string key) =>
			(Fields.TryGetValue(key, out var field) ? field : Fields.FirstOrDefault(f => key.StartsWith(f.Key, StringComparison.Ordinal)).Value)?.FieldType
			?? FieldType.None;

		public void SetTemplateFieldValue(string key, ResourceTemplateField value) => TemplateFieldValues[key] = value;

		public void ClearTemplateField(string key) => TemplateFieldValues.Remove(key);

		public bool HasTemplateField(string key) => TemplateFieldValues.ContainsKey(key);
	}
}
