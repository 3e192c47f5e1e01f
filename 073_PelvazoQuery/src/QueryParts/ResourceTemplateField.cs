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
	}
}
