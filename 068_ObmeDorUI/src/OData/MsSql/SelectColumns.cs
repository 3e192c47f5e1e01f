/*
 * Turns an OData $select into the comma-separated SQL column list for a query. Either all of the
 * entity's properties are used or only the selected ones, and each is mapped to its SQL column
 * through ODataHelper.SqlColumn.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.OData.Edm;
using Microsoft.OData.UriParser;
using Pelvazo.Web.Core.OData;

namespace ObmeDor.UI.OData.MsSql
{
	public class SelectColumns
	{
		private IEdmModelMapping mapping;
		private EdmEntityType entityType;
		private SelectExpandClause select;

		public SelectColumns(IEdmModelMapping mapping, EdmEntityType entityType, SelectExpandClause select)
		{
			this.mapping = mapping;
			this.entityType = entityType;
			this.select = select;
		}

		public override string ToString()
		{
			return Columns;
		}

		private string Columns => string.Join(", ", 
			Properties.Select(p => ODataHelper.SqlColumn(mapping, entityType, p)));

		private IEnumerable<IEdmProperty> Properties
		{
			get
			{
				if (!AllSelected)
				{
					IEnumerable<IEdmProperty> nameTypeMapping =
						select.SelectedItems.Select(p => ODataHelper.GetProperty(p));
					return nameTypeMapping;
				}
				
				return entityType.Properties();
			}
		}

		/// <summary>
		/// All columns are used when there is no $select, when the clause flags everything as
		/// selected, or when its first item is a wildcard such as $select=*.
		/// </summary>
		private bool AllSelected =>
			(select == null) || select.AllSelected ||
			(select.SelectedItems.First() is WildcardSelectItem);
	}
}
