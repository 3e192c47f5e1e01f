/*
 * Turns stored data supplier references and their source schemas into schemas keyed by resolved
 * data suppliers, and answers lookups by data source and table. The first call to HasSchema,
 * GetSchema, Schemas or InvalidSchemas wraps the stored states, checks each reference and resolves
 * the valid ones. That result is cached in a field and reused by every later call. Entries whose
 * data source reference is not valid are kept apart in InvalidSchemas rather than dropped.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class DataSupplierReferenceSourceTableSchemas : IDataSupplierSourceTableSchemas
    {
        /// <summary>
        /// Immutable snapshot of one resolution pass: valid schemas keyed by resolved supplier,
        /// plus the entries that could not be resolved.
        /// </summary>
        class DataSupplierSourceTableSchemas
        {
            public DataSupplierSourceTableSchemas(IReadOnlyList<DataSupplierSourceTableSchema> schemas, IReadOnlyList<IDataSupplierReferenceSourceTableSchema> invalidSchemas)
            {
                Schemas = schemas;
                InvalidSchemas = invalidSchemas;
            }

            public bool HasSchema(IConfiguredDataSource dataSource, VirtualTableId tableId)
            {
                return Schemas.Any(s => IsDataSupplierTable(s.DataSupplier, dataSource, tableId));
            }

            public DataSupplierSourceTableSchema GetSchema(IConfiguredDataSource dataSource, VirtualTableId tableId)
            {
                // Returns the first match when several schemas share a supplier. When none match
                // it throws SourceTableNotFoundException instead of returning null, so a soft
                // check should call HasSchema first.
                return Schemas.FirstOrDefault(s => IsDataSupplierTable(s.DataSupplier, dataSource, tableId)) ?? throw new SourceTableNotFoundException(tableId);
            }

            public IReadOnlyList<DataSupplierSourceTableSchema> Schemas { get; }

            public IReadOnlyList<IDataSupplierReferenceSourceTableSchema> InvalidSchemas { get; }

            private static bool IsDataSupplierTable(IVirtualDataSupplier dataSupplier, IConfiguredDataSource dataSource, VirtualTableId tableId)
            {
                // Matching builds a VirtualDataSupplier from the requested source and table and
                // relies on its Equals, so lookups follow that type's equality.
                return dataSupplier.Equals(new VirtualDataSupplier(dataSource, tableId));
            }
        }

        private readonly IDataSupplierSourceTableSchemaStates _state;
        private readonly IDataSourceReferenceFactory _dataSourceReferenceFactory;
        /// <summary>
        /// Null until first needed; once set it is never rebuilt, so later changes to the state or
        /// to reference validity are not reflected.
        /// </summary>
        private DataSupplierSourceTableSchemas _dataSupplierAndSourceTableSchemas;

        public DataSupplierReferenceSourceTableSchemas(IDataSupplierSourceTableSchemaStates state, IDataSourceReferenceFactory dataSourceReferenceFactory)
        {
            _state = state;
            _dataSourceReferenceFactory = dataSourceReferenceFactory;
        }

        /// <summary>
        /// MemberNotNull tells nullable analysis that the cache field is set after this call, which
        /// lets the public members dereference it without checks.
        /// </summary>
        [MemberNotNull(nameof(_dataSupplierAndSourceTableSchemas))]
        private void ResolveDataSuppliersIfRequired()
        {
            if (_dataSupplierAndSourceTableSchemas == null)
            {
                _dataSupplierAndSourceTableSchemas = ResolveDataSuppliers();
            }
        }

        private DataSupplierSourceTableSchemas ResolveDataSuppliers()
        {
            List<DataSupplierSourceTableSchema> validSchemas = new List<DataSupplierSourceTableSchema>();
            List<IDataSupplierReferenceSourceTableSchema> invalidSchemas = new List<IDataSupplierReferenceSourceTableSchema>();
            // AllSchemas builds fresh wrappers on each read; it is read once here, so one
            // resolution pass works on one consistent set of wrappers.
            AllSchemas.ForEach(s =>
            {
                // Resolve is called only on references reporting IsValid; the others go to the
                // invalid list in their original wrapper.
                if (s.DataSupplierReference.DataSourceReference.IsValid)
                {
                    VirtualDataSupplier dataSupplier = new VirtualDataSupplier(s.DataSupplierReference.DataSourceReference.Resolve(), s.DataSupplierReference.TableId);
                    validSchemas.Add(new DataSupplierSourceTableSchema(dataSupplier, s.SourceTableSchema));
                }
                else
                {
                    invalidSchemas.Add(s);
                }
            });

            return new DataSupplierSourceTableSchemas(validSchemas, invalidSchemas);
        }

        public bool HasSchema(IConfiguredDataSource dataSource, VirtualTableId tableId)
        {
            ResolveDataSuppliersIfRequired();
            return _dataSupplierAndSourceTableSchemas.HasSchema(dataSource, tableId);
        }

        public DataSupplierSourceTableSchema GetSchema(IConfiguredDataSource dataSource, VirtualTableId tableId)
        {
            ResolveDataSuppliersIfRequired();

            return _dataSupplierAndSourceTableSchemas.GetSchema(dataSource, tableId);
        }

        public IReadOnlyList<DataSupplierSourceTableSchema> Schemas
        {
            get
            {
                ResolveDataSuppliersIfRequired();
                return _dataSupplierAndSourceTableSchemas.Schemas;
            }
        }

        public IReadOnlyList<IDataSupplierReferenceSourceTableSchema> InvalidSchemas
        {
            get
            {
                ResolveDataSuppliersIfRequired();
                return _dataSupplierAndSourceTableSchemas.InvalidSchemas;
            }
        }

        /// <summary>
        /// Allocates new wrapper objects and a new list on every access.
        /// </summary>
        public IReadOnlyList<IDataSupplierReferenceSourceTableSchema> AllSchemas => _state.AllSchemas.Select(s => new DataSupplierReferenceSourceTableSchema(s, _dataSourceReferenceFactory)).ToList();

        /// <summary>
        /// Returns the same state object passed to the constructor, not the resolved view.
        /// </summary>
        public IDataSupplierSourceTableSchemaStates State => _state;
    }
}
