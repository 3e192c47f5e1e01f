/*
 * Turns stored reference state into a usable reference. The table id passes straight through, and
 * the data source reference is built by the factory from the stored state.
 */
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class VirtualDataSupplierReference : IVirtualDataSupplierReference
{
    private readonly IVirtualDataSupplierReferenceState state;

    private readonly IDataSourceReferenceFactory dataSourceReferenceFactory;

    public VirtualDataSupplierReference(IVirtualDataSupplierReferenceState state, IDataSourceReferenceFactory dataSourceReferenceFactory)
    {
        this.state = state;
        this.dataSourceReferenceFactory = dataSourceReferenceFactory;
    }

    /// <summary>
    /// Calls the factory on every read, so each access yields a new proxy.
    /// </summary>
    public IDataSourceReference DataSourceReference => dataSourceReferenceFactory.CreateDataSourceProxy(state.DataSourceReference);

    public VirtualTableId TableId => state.TableId;
}
