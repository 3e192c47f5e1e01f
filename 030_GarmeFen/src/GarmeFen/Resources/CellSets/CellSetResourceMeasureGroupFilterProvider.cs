/*
 * Supplies a single pivot-precedence static filter that limits queries to the measure groups
 * reported by the cell set resource, and only for the catalog matching the resource connection's
 * database name. Other catalogs get no filters, and RunDiagnostics does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query.Filters;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.CellSets;

[Serializable]
public class CellSetResourceMeasureGroupFilterProvider : IFilterProvider
{
	private readonly CellSetResource _cellSetResource;

	public CellSetResourceMeasureGroupFilterProvider(CellSetResource cellSetResource)
	{
		_cellSetResource = cellSetResource;
	}

	public void RunDiagnostics(ICubeConnectionInfo connection)
	{
	}

	public IEnumerable<IFilter> FilterComponentsForCatalog(string catalog)
	{
		if (_cellSetResource.Connection.DatabaseName == catalog)
		{
			var measureGroupSet = new SetList(_cellSetResource.QueryMeasureGroups().Select(mg => new MeasureGroup(mg)));
			// An empty measure-group list yields no filter at all, rather than a filter over an
			// empty set.
			if (measureGroupSet.Sets.Any())
			{
				yield return new StaticFilter(FilterPrecedenceType.Pivot, measureGroupSet, null);
			}
		}
	}
}
