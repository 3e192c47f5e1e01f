/*
 * Nested table of contents for printing; entry lists start empty, not null, so an unset level has
 * no children.
 */
using System.Collections.Generic;

namespace GarmeFen.Portal.Pages.Printing
{
	public class TableOfContentsPrintModel
	{
		public string Title;
		public IReadOnlyList<TableOfContentsEntry> Items = new List<TableOfContentsEntry>();
	}

	public class TableOfContentsEntry
	{
		public string Name;
		public int PageNumber;
		public IReadOnlyList<TableOfContentsEntry> Items = new List<TableOfContentsEntry>();
	}
}
