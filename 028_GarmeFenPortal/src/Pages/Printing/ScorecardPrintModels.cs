/*
 * Data holders for a printable scorecard. Headers are named columns, and each item carries an
 * indent count and its own named column values. FilteredScorecardPrintModel matches these values
 * to valid columns by Name.
 */
using System.Collections.Generic;

namespace GarmeFen.Portal.Pages.Printing
{
	public class ScorecardPrintModel : IScorecardPrintModel
	{
		public ScorecardPrintModel()
		{
		}
		public ScorecardPrintModel(IReadOnlyList<ScorecardItemColumnPrintModel> headers, IReadOnlyList<ScorecardItemPrintModel> items)
		{
			Headers = headers;
			Items = items;
		}

		public IReadOnlyList<ScorecardItemColumnPrintModel> Headers { get; set; }
		public IReadOnlyList<ScorecardItemPrintModel> Items { get; set; }
	}

	public class ScorecardItemPrintModel
	{
		public int Indents;
		public IReadOnlyList<ScorecardItemColumnPrintModel> Values;
	}

	public class ScorecardItemColumnPrintModel
	{
		public string Name;
		public string Value;
	}
}
