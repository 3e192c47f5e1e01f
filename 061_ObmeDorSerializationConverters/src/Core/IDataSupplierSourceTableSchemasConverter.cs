namespace ObmeDor.Serialization.Converters.Core;

using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;
using ObmeDor.Serialization.Converters.DataSources;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IDataSupplierSourceTableSchemaStates to and from its serialization model SDataSupplierSourceTableSchemas; implemented by <see cref="DataSupplierSourceTableSchemasConverter"/>.
/// </summary>
public interface IDataSupplierSourceTableSchemasConverter : ISerializationConverter<IDataSupplierSourceTableSchemaStates, SDataSupplierSourceTableSchemas>
{
}
