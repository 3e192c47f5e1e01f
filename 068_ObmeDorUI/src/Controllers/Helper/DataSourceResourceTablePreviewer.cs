/*
 * Previews a virtual table of a configured data source by passing the call to the virtual-table
 * previewer. No filter conditions or setting overrides are added, so only the table id and the
 * preview size shape the result.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Filter;
using Pelvazo.DataSource.Api.Common.Schema;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.UI.Controllers.Helper
{
    public class DataSourceResourceTablePreviewer : IDataSourceResourceTablePreviewer
    {
        private readonly IDataSourceVirtualTablePreviewer _virtualTablePreviewer;

        public DataSourceResourceTablePreviewer(IDataSourceVirtualTablePreviewer virtualTablePreviewer)
        {
            _virtualTablePreviewer = virtualTablePreviewer;
        }

        public Task<DataTableWithSourceColumns> Preview(
            IConfiguredDataSource dataSource,
            VirtualTableId tableId,
            SourcePreviewSize previewSize,
            CancellationToken cancellationToken)
        {
            // An AND clause group with an empty child list adds no conditions.
            // DataSourceSettingOverrides.None() keeps the data source's own settings, and
            // cancellation is passed straight through.
            return _virtualTablePreviewer.Preview(dataSource, tableId, new ClauseGroup<IClause>(LogicalOperator.And, new List<IFilterNode<IClause>>()), previewSize, DataSourceSettingOverrides.None(), cancellationToken);
        }
    }
}
