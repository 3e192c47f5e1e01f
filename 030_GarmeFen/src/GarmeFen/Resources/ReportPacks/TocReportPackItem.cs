/*
 * Report pack item that marks where the table of contents goes, with its own print options.
 */
using GarmeFen.Resources.Printing;

namespace GarmeFen.Resources.ReportPacks
{
	[System.Serializable]
	public class TocReportPackItem : ReportPackItem
	{
		public PrintOptions PrintSettings { get; set;} = new PrintOptions();

		public override ReportPackItemType ItemType
		{
			get { return ReportPackItemType.TableOfContents; }
		}

		public override T Accept<TArg, T>(IReportPackItemVisitor<TArg, T> visitor, TArg arg)
		{
			return visitor.Visit(this, arg);
		}
	}
}
