/*
 * Converts single warehouse table columns to and from SWarehouseTableColumn. It copies the name,
 * key flag, nullability and key ordinal directly and hands the data type and the collation to
 * their own converters.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.ExportedHistoryTables.Serialization;

[SingleInstance(typeof(IWarehouseTableColumnConverter))]
internal class WarehouseTableColumnConverter : IWarehouseTableColumnConverter
{
    private readonly IDataTypeConverter dataTypeConverter;
    private readonly ICollationConverter collationConverter;

    public WarehouseTableColumnConverter(IDataTypeConverter dataTypeConverter, ICollationConverter collationConverter)
    {
        this.dataTypeConverter = dataTypeConverter;
        this.collationConverter = collationConverter;
    }

    public SWarehouseTableColumn ToSerializationModel(WarehouseTableColumn domain)
    {
        // Collation is optional, so a null domain collation is written as null instead of being
        // passed to the collation converter. KeyOrdinal is copied as is, including null.
        return new SWarehouseTableColumn
        {
            Name = domain.Name,
            DataType = dataTypeConverter.ToSerializationModel(domain.DataType),
            IsKey = domain.IsKey,
            IsNullable = domain.IsNullable,
            KeyOrdinal = domain.KeyOrdinal,
            Collation = domain.Collation != null
                ? collationConverter.ToSerializationModel(domain.Collation)
                : null
        };
    }

    public WarehouseTableColumn ToDomainModel(SWarehouseTableColumn serialization)
    {
        // Reading mirrors writing, so a null serialized collation becomes a null domain collation.
        // Values go in by position: name, data type, key flag, nullability, key ordinal,
        // collation.
        return new WarehouseTableColumn(
            serialization.Name,
            dataTypeConverter.ToDomainModel(serialization.DataType),
            serialization.IsKey,
            serialization.IsNullable,
            serialization.KeyOrdinal,
            serialization.Collation != null
                ? collationConverter.ToDomainModel(serialization.Collation)
                : null
        );
    }
}
