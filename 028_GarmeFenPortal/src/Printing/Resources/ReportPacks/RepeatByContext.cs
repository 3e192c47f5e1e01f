/*
 * A repeat-by context built from one set list and connection. It gives each set's caption and
 * forces the NonTuple filter precedence on the sets returned for a catalog.
 */
using System.Collections.Generic;
using System.Linq;

using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query.Filters;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
	public class RepeatByContext : SetListFilterProvider, IRepeatByContext
	{
		readonly SetList _setList;

		public RepeatByContext(SetList setList, ICubeConnectionInfo connection) :
			base(setList, connection)
		{
			_setList = setList;
		}

		public IEnumerable<string> Captions => _setList.Sets.Select(s => s.Caption);

		protected override IEnumerable<SetList> SetsForCatalog(string catalog)
		{
			// Every set list from the base lookup is passed through
			// SetFilterPrecedenceType(NonTuple) before callers see it.
			return base.SetsForCatalog(catalog).Select(s => s.SetFilterPrecedenceType(FilterPrecedenceType.NonTuple));
		}
	}
}
