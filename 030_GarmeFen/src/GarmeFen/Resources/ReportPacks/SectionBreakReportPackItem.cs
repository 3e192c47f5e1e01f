/*
 * Report pack item that starts a new section with its own header, footer and page numbering.
 * Header and footer each start as an empty rich text object. They are checked together so that
 * problems in either show up as section diagnostics.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Diagnosis;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Query.Diagnosis;

namespace GarmeFen.Resources.ReportPacks
{
	[System.Serializable]
	public class SectionBreakReportPackItem : ReportPackItem, ISection
	{
		public ResourceReference<RichTextObject> Header { get; set; } = new ResourceReference<RichTextObject>(new RichTextObject());

		public ResourceReference<RichTextObject> Footer { get; set; } = new ResourceReference<RichTextObject>(new RichTextObject());

		public PageNumbering PageNumbering { get; set; }

		public override ReportPackItemType ItemType
		{
			get { return ReportPackItemType.SectionBreak; }
		}

		public IEnumerable<ResourceDiagnosis> DiagnoseHeaderAndFooter()
		{
			// Both parts are read through ResourceForRead, and their diagnoses are joined in
			// order: header first, then footer.
			var header = Header.ResourceForRead.DiagnoseForValidation(MissingResourceRelationship.ReportPackSectionHeaderContent);
			var footer = Footer.ResourceForRead.DiagnoseForValidation(MissingResourceRelationship.ReportPackSectionHeaderContent);
			return header.Concat(footer);
		}

		public override T Accept<TArg, T>(IReportPackItemVisitor<TArg, T> visitor, TArg arg)
		{
			return visitor.Visit(this, arg);
		}
	}
}
