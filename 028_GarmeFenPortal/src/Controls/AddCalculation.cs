/*
 * Two callback types. One inserts a calculation into an analysis query at an index; the other adds
 * a single query part.
 */
using System.Web.Script.Serialization;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using GarmeFen.Resources.Query.QueryBuilders;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Controls
{
	public delegate void AddCalculation(AnalysisQuery query, ICalculation set, int index);
	public delegate void AddQueryPart(IQueryPart queryPart);
}
