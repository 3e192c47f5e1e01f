/*
 * Exposes a section's header and footer rich text and its page numbering setting.
 */
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.RichTextObjects;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
	public interface IFilteredSection
	{
		RichTextObject Header { get; }
		RichTextObject Footer { get; }
		PageNumbering PageNumbering { get; }
	}
}
