using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn
{
	/// <summary>
	/// Creates <see cref="IPipelineCompanyColumnProvider"></see> that is a contextual service able to 
	/// provide company column for a specified <see cref="IPipeline">pipeline</see> for a specified <see cref="IConfiguredDataSource">data source</see>.
	/// </summary>
	public interface IPipelineCompanyColumnProviderFactory
	{
		/// <param name="pipeline">A pipeline context.</param>
		/// <param name="dataSource">A data source context.</param>
		/// <returns>A new instance of <see cref="IPipelineCompanyColumnProvider"></see></returns>
		IPipelineCompanyColumnProvider Create(IPipeline pipeline, IConfiguredDataSource dataSource);
	}
}
