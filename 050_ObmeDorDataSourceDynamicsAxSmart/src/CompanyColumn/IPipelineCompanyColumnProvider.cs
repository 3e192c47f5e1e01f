using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn
{
	/// <summary>
	/// A service that provides an <see cref="IColumn">IColumn</see> of that is a company column for a specified data source pipeline context.
	/// </summary>
	public interface IPipelineCompanyColumnProvider
	{
		/// <returns>An <see cref="IColumn">IColumn</see> of that is a company column.</returns>
		IColumn GetCompanyColumn();
	}
}
