/*
 * Converts the settings of a primary-key aggregation column to and from its serialized form by
 * passing each of its three values, column id, name and data type, through its own injected
 * converter.
 */
namespace ObmeDor.Serialization.Converters;

using Autofac.AttributeExtensions;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;

[SingleInstance (As = new[] { typeof (IPrimaryKeyAggregationConverter) })]
public class PrimaryKeyAggregationConverter : ReferenceTypeConverter<PrimaryKeyAggregationColumnSettings, SPrimaryKeyAggregation>, IPrimaryKeyAggregationConverter {
    public PrimaryKeyAggregationConverter (IColumnIdConverter columnIdConverter, IColumnDataTypeConverter dataTypeConverter, IDatabaseObjectNameConverter databaseObjectNameConverter) {
        _columnIdConverter = columnIdConverter;
        _dataTypeConverter = dataTypeConverter;
        _databaseObjectNameConverter = databaseObjectNameConverter;
    }

    // The three converters are held for the lifetime of the single instance and are used by both
    // directions.
    private readonly IColumnIdConverter _columnIdConverter;
    private readonly IColumnDataTypeConverter _dataTypeConverter;        
    private readonly IDatabaseObjectNameConverter _databaseObjectNameConverter;

    // The domain OutputColumnId is stored under the serialized ColumnId property, and the load
    // path feeds it back as the first constructor argument.
    protected override SPrimaryKeyAggregation ToSerializationModelWhenNotNull (PrimaryKeyAggregationColumnSettings domainModel) {
        return new SPrimaryKeyAggregation {
            ColumnId = _columnIdConverter.ToSerializationModel (domainModel.OutputColumnId),
            Name = _databaseObjectNameConverter.ToSerializationModel (domainModel.Name),
            DataType = _dataTypeConverter.ToSerializationModel (domainModel.DataType)
        };
    }

    protected override PrimaryKeyAggregationColumnSettings ToDomainModelWhenNotNull (SPrimaryKeyAggregation serializationModel) {
        // Arguments are positional in the order column id, name, data type, matching the
        // constructor; swapping them would pass a value to the wrong parameter.
        return new PrimaryKeyAggregationColumnSettings (
            _columnIdConverter.ToDomainModel (serializationModel.ColumnId),
            _databaseObjectNameConverter.ToDomainModel (serializationModel.Name),
            _dataTypeConverter.ToDomainModel (serializationModel.DataType)
        );
    }
}
