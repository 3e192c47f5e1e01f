using ObmeDor.Core.Relational;

namespace ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn
{
	/// <summary>
	/// Provides <see cref="ColumnId"/> of a company column from <see cref="ILookup"/> target table, which can be used to determine which company rows should the lookup referenced.
	/// </summary>
	public interface ILookupCompanyColumnProvider
	{
		/// <returns>A <see cref="ColumnId"/> of a company column from <see cref="ILookup"/> target table .</returns>
		ColumnId GetCompanyColumn();
	}
}
