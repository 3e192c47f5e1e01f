namespace Pelvazo.Query.QueryParts
{
	using System;
	using System.Xml.Serialization;

	/// <summary>
	/// A template field offered as a parameter of the resource that holds the template instance.
	/// </summary>
	[Serializable]
	public class ResourceTemplateField
	{
		/// <summary>
		/// The template instance the field belongs to (set by the instance when read).
		/// </summary>
		[XmlIgnore]
		public Guid TemplateInstanceId { get; set; }

		public ResourceTemplateFieldUserInputControlType UserInputType { get; set; }

		// The template instance editor's field settings (TemplateInstanceEditorController sets them, the editor
		// sends them to the client).
		public GarmeFen.Core.Localization.LocalizableString Name { get; set; }

		public GarmeFen.Core.Localization.LocalizableString Description { get; set; }

		public double? Minimum { get; set; }

		public double? Maximum { get; set; }

		/// <summary>
		/// The fields of a template-field template that describe the field itself (its input control, minimum and
		/// maximum) rather than a value of the query; the template instance editor reads them into this metadata.
		/// </summary>
		public static readonly string[] TemplateFieldReservedKeys = { "@InputType10277ADC", "@Minimum10277ADC", "@Maximum10277ADC" };
	}
}
