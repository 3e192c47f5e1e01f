using ObmeDor.UI.Controllers.Helper;

namespace ObmeDor.UI.DomainModel
{
	/// <summary>
	/// The column id provider that takes a data row column's name as its id (DataRowColumnNameIdProvider);
	/// written from its callers (DataSourcePreviewGenerator hands it on as an IColumnIdProvider).
	/// </summary>
	public interface IDataRowColumnNameIdProvider : IColumnIdProvider
	{
	}
}
