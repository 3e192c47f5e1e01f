/*
 * Asynchronously previews one virtual table of a configured data source at a chosen preview size,
 * returning a data table together with its source columns.
 */
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Controllers.Helper {
	public interface IDataSourceResourceTablePreviewer {
		Task<DataTableWithSourceColumns> Preview(IConfiguredDataSource dataSource, VirtualTableId tableId, SourcePreviewSize previewSize, CancellationToken cancellationToken);
	}
}
