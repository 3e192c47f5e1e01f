/*
 * Maps a data row column to a column id by taking its column name unchanged, so equal names give
 * equal ids.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.DomainModel
{
	[SingleInstance(As = new[] { typeof(IDataRowColumnNameIdProvider) })]
	public class DataRowColumnNameIdProvider : IDataRowColumnNameIdProvider
	{
		public ColumnId GetColumnId(DataRowColumn dataRowColumn)
		{
			return new ColumnId(dataRowColumn.ColumnName);
		}
	}
}
