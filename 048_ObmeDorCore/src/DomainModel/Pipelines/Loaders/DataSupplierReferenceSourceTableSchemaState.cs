/*
 * Holds two immutable state records. One pairs a stored data supplier reference with its source
 * schema. The other holds a read-only list of such pairs, which
 * DataSupplierReferenceSourceTableSchemas reads through AllSchemas.
 */
using System.Collections.Generic;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class DataSupplierReferenceSourceTableSchemaState : IDataSupplierReferenceSourceTableSchemaState
    {
        public DataSupplierReferenceSourceTableSchemaState(IVirtualDataSupplierReferenceState dataSupplierReference, ISourceSchema sourceTableSchema)
        {
            DataSupplierReference = dataSupplierReference;
            SourceTableSchema = sourceTableSchema;
        }

        public IVirtualDataSupplierReferenceState DataSupplierReference { get; }
        
        public ISourceSchema SourceTableSchema { get; }
    }
    
    public class DataSupplierReferenceSourceTableSchemaStates : IDataSupplierSourceTableSchemaStates
    {
        public DataSupplierReferenceSourceTableSchemaStates(IReadOnlyList<IDataSupplierReferenceSourceTableSchemaState> schemas)
        {
            // The list reference is stored as given, so later changes to a mutable list passed in
            // show through AllSchemas.
            AllSchemas = schemas;
        }

        /// <summary>
        /// The parameterless form starts from an empty list, so AllSchemas is not null here and
        /// consumers see zero schemas.
        /// </summary>
        public DataSupplierReferenceSourceTableSchemaStates()
            : this(new List<IDataSupplierReferenceSourceTableSchemaState>())
        {
        }

        public IReadOnlyList<IDataSupplierReferenceSourceTableSchemaState> AllSchemas { get; }
    }
}
