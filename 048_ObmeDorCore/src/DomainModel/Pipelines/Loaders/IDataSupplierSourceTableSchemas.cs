/*
 * Looks up source table schemas by configured data source and virtual table id: HasSchema tests
 * whether one exists for that pair and GetSchema returns it. It also lists valid schemas, invalid
 * references and all references, and exposes a state form.
 */
using ObmeDor.Core.Source;
using Pelvazo.DataSource.Api.Common.Schema;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IDataSupplierSourceTableSchemas
{
    bool HasSchema(IConfiguredDataSource dataSource, VirtualTableId tableId);
    DataSupplierSourceTableSchema GetSchema(IConfiguredDataSource dataSource, VirtualTableId tableId);
    IReadOnlyList<DataSupplierSourceTableSchema> Schemas { get; }
    IReadOnlyList<IDataSupplierReferenceSourceTableSchema> InvalidSchemas { get; }
    IReadOnlyList<IDataSupplierReferenceSourceTableSchema> AllSchemas { get; }
    IDataSupplierSourceTableSchemaStates State { get; }
}
