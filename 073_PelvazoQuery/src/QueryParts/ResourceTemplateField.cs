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
	}
}
