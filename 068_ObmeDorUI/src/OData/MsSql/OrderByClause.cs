/*
 * Turns a parsed OData $orderby into an ORDER BY clause. Each entry reached through the ThenBy
 * chain becomes its mapped SQL column plus a direction, and the entries are joined with commas in
 * order, so $orderby=Name,Age desc gives two entries ending in ASC and DESC.
 */
using System.Linq;
using Microsoft.OData.Edm;
using Microsoft.OData.UriParser;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Web.Core.OData;

namespace ObmeDor.UI.OData.MsSql
{
	public class OrderByClause
	{
		private IEdmModelMapping mapping;
		private EdmEntityType entityType;
		private Microsoft.OData.UriParser.OrderByClause orderBy;

		public OrderByClause(IEdmModelMapping mapping, EdmEntityType entityType, Microsoft.OData.UriParser.OrderByClause orderBy)
		{
			this.mapping = mapping;
			this.entityType = entityType;
			this.orderBy = orderBy;
		}

		public override string ToString()
		{
			// With no $orderby, a constant expression keeps the clause valid without sorting by
			// any column.
			if (orderBy == null)
			{
				return "ORDER BY CURRENT_TIMESTAMP";
			}
	
			return $"ORDER BY {ColumnOrdering}";
		}

		private string ColumnOrdering =>
			orderBy.Iterate(o => o.ThenBy)
				.Select(o =>
					ODataHelper.SqlColumn(
						mapping,
						entityType,
						ODataHelper.GetProperty(o.Expression)) +
					Direction(o))
				.Join(", ");

		/// <summary>
		/// Any direction other than Ascending is written as DESC.
		/// </summary>
		private static string Direction(Microsoft.OData.UriParser.OrderByClause orderBy)
		{
			return orderBy.Direction != OrderByDirection.Ascending
				? " DESC"
				: " ASC";
		}
	}
}
