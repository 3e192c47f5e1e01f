/*
 * Converts one warehouse column between its domain and serialized forms. Name, key flag, key
 * ordinal and nullability are copied directly. Data type and collation go to the injected
 * converters. HistoryTableSchemaConverter calls it once per column. A missing collation stays null
 * in both directions instead of being converted.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Relational;

using ObmeDor.Core.DomainModel.Pipelines.ExportedHistoryTables.Serialization;
namespace ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables.Serialization
{
    [SingleInstance(As = [typeof(IWarehouseTableColumnConverter)])]
    internal class WarehouseTableColumnConverter : IWarehouseTableColumnConverter
    {
        private IDataTypeConverter _dataTypeConverter;
        private ICollationConverter _collationConverter;

        public WarehouseTableColumnConverter(IDataTypeConverter dataTypeConverter, ICollationConverter collationConverter)
        {
            _dataTypeConverter = dataTypeConverter;
            _collationConverter = collationConverter;
        }

        public SWarehouseTableColumn ToSerializationModel(WarehouseTableColumn domain)
        {
            return new SWarehouseTableColumn
            {
                Name = domain.Name,
                DataType = _dataTypeConverter.ToSerializationModel(domain.DataType),
                IsKey = domain.IsKey,
                IsNullable = domain.IsNullable,
                KeyOrdinal = domain.KeyOrdinal,
                Collation = domain.Collation != null ? _collationConverter.ToSerializationModel(domain.Collation) : null,
            };
        }

        public WarehouseTableColumn ToDomainModel(SWarehouseTableColumn serialization)
        {
            // The constructor takes the nullable flag before the key ordinal, unlike the order of
            // the initializer above.
            return new WarehouseTableColumn(
                serialization.Name,
                _dataTypeConverter.ToDomainModel(serialization.DataType),
                serialization.IsKey,
                serialization.IsNullable,
                serialization.KeyOrdinal,
                serialization.Collation != null ? _collationConverter.ToDomainModel(serialization.Collation) : null);
        }
    }
}
