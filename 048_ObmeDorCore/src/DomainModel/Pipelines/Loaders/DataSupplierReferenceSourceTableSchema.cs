/*
 * Wraps a stored state record so callers get a usable data supplier reference next to the source
 * table schema. The schema is passed straight through from the state.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class DataSupplierReferenceSourceTableSchema : IDataSupplierReferenceSourceTableSchema
    {
        private readonly IDataSourceReferenceFactory _dataSourceReferenceFactory;
        private readonly IDataSupplierReferenceSourceTableSchemaState _state;

        public DataSupplierReferenceSourceTableSchema(IDataSupplierReferenceSourceTableSchemaState state, IDataSourceReferenceFactory dataSourceReferenceFactory)
        {
            _state = state;
            _dataSourceReferenceFactory = dataSourceReferenceFactory;
        }

        /// <summary>
        /// Each read builds a new VirtualDataSupplierReference from the stored reference state and
        /// the injected factory, so repeated reads give separate objects.
        /// </summary>
        public IVirtualDataSupplierReference DataSupplierReference => new VirtualDataSupplierReference(_state.DataSupplierReference, _dataSourceReferenceFactory);
        
        public ISourceSchema SourceTableSchema => _state.SourceTableSchema;
    }
}
