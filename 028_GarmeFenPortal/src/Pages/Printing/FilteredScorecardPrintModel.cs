/*
 * Wraps another scorecard model and keeps only the headers and item values whose Name appears in
 * validColumns, in the wrapped model's order. Each property access rebuilds new lists from the
 * wrapped model.
 */
using System.Collections.Generic;
using System.Linq;

namespace GarmeFen.Portal.Pages.Printing
{
	public class FilteredScorecardPrintModel : IScorecardPrintModel
	{
		IScorecardPrintModel _model;
		IEnumerable<string> _validColumns;
		public FilteredScorecardPrintModel(IScorecardPrintModel model, IEnumerable<string> validColumns)
		{
			_model = model;
			_validColumns = validColumns;
		}
		public IReadOnlyList<ScorecardItemColumnPrintModel> Headers
		{
			get { return _model.Headers.Where(h => _validColumns.Contains(h.Name)).ToList(); }
		}
		public IReadOnlyList<ScorecardItemPrintModel> Items
		{
			get
			{
				return _model.Items.Select(i => new ScorecardItemPrintModel
				{
					Indents = i.Indents,
					Values = i.Values.Where(col => _validColumns.Any(validName => col.Name == validName)).ToList()
				}).ToList();
			}
		}
	}
}
