/*
 * Holds the persisted parts of a virtual data supplier reference: the data source reference state
 * and the virtual table id.
 */
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class VirtualDataSupplierReferenceState : IVirtualDataSupplierReferenceState
{                                                                          
    public VirtualDataSupplierReferenceState(IDataSourceReferenceState dataSourceReference, VirtualTableId tableId)
    {
        DataSourceReference = dataSourceReference;
        TableId = tableId;
    }                                                                                               
                                                                           
    /// <summary>
    /// Private setters, and the shown code sets them only in the constructor, so both values stay
    /// fixed after construction.
    /// </summary>
    public IDataSourceReferenceState DataSourceReference { get; private set; }
    public VirtualTableId TableId { get; private set; }
}
