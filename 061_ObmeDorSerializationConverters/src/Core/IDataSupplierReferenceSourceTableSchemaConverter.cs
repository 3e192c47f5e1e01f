namespace ObmeDor.Serialization.Converters.Core;

using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;
using ObmeDor.Serialization.Converters.DataSources;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IDataSupplierReferenceSourceTableSchemaState to and from its serialization model SDataSupplierSourceTableSchema; implemented by <see cref="DataSupplierReferenceSourceTableSchemaConverter"/>.
/// </summary>
public interface IDataSupplierReferenceSourceTableSchemaConverter : ISerializationConverter<IDataSupplierReferenceSourceTableSchemaState, SDataSupplierSourceTableSchema>
{
}
