/*
 * Report pack item that points to another resource by id and decides how it shows in the table of
 * contents. The entry uses a custom title if one is set, or else the resource's name. A legacy
 * TocEntry XML value is read into the newer fields and is never written back.
 */
using System.Xml.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using Pelvazo.Query.Diagnosis;

namespace GarmeFen.Resources.ReportPacks
{
	[System.Serializable]
	public class ResourceReportPackItem : ReportPackItem
	{
		public ResourceReportPackItem()
		{
			ResourceRef = new ResourceReference<Resource>();
		}

		public ResourceReportPackItem(System.Guid resourceId)
		{
			ResourceRef = new ResourceReference<Resource>(resourceId, null);
		}

		[XmlIgnore]
		public LocalizableString TocEntryForPrint
		{
			// Falls back to the resource's name when NullIfEmpty gives null for the custom entry.
			get { return CustomTocEntry.NullIfEmpty() ?? ResourceRef.Name; }
		}

		public override ReportPackItemType ItemType
		{
			get { return ReportPackItemType.Resource; }
		}

		public ResourceReference<Resource> ResourceRef { get; set; }

		[XmlIgnore]
		public LocalizableString ResourceName
		{
			get { return ResourceRef.Name; }
		}

		public LocalizableString CustomTocEntry { get; set; } = new LocalizableString();

		public bool IncludeInToc { get; set; } = true;

		public override T Accept<TArg, T>(IReportPackItemVisitor<TArg, T> visitor, TArg arg)
		{
			return visitor.Visit(this, arg);
		}

		/// <summary>
		/// XmlSerializer omits null strings, so the always-null getter writes nothing while old
		/// data can still be read.
		/// </summary>
		public string TocEntry
		{
			[ForXmlSerializationOnly]
			get { return null; }
			[ForXmlSerializationOnly]
			set
			{
				// An empty legacy value means the item was hidden from the table of contents. Any
				// other non-null text, such as "Sales", becomes the custom entry, and null changes
				// nothing.
				if (value == string.Empty)
				{
					IncludeInToc = false;
				}
				else if (value != null)
				{
					CustomTocEntry.Value = value;
				}
			}
		}
	}
}
