/*
 * Asynchronously resolves a local column reference from an entry table, a dimension table, a
 * pipeline, a dimension column and the data source.
 */
namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions;

using System.Threading;
using System.Threading.Tasks;

using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;

public interface ISharedNav6DimensionsColumnProvider
{
	/// <summary>
	/// Both table ids use the common-schema VirtualTableId, and the token lets callers cancel the
	/// lookup.
	/// </summary>
	Task<ILocalColumnReference> GetEntryColumn(VirtualTableId entryTable, VirtualTableId dimensionTable, IPipeline pipeline, IColumn dimensionColumn, IConfiguredDataSource dataSource,
	                                           CancellationToken cancellationToken);
}
