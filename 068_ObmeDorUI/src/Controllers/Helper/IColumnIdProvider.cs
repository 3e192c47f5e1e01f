/*
 * Maps a database data row column to its column id.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Controllers.Helper {
	public interface IColumnIdProvider {
		ColumnId GetColumnId(DataRowColumn databaseColumn);
	}
}
