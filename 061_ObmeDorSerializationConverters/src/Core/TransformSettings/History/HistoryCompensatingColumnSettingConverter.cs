/*
 * Converts one history compensating column setting between its domain form and its serialized
 * form, field by field. Each of the three parts (column id, name and data type) is handed to its
 * own injected converter, so this class only assembles the results. Both methods use the same
 * three converters, so a change to one field must be made in both methods for the round trip to
 * stay lossless.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.History;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.Core.TransformSettings.History
{
    /// <summary>
    /// Autofac registers this class as one shared instance under its interface. It holds only
    /// readonly converter references, so sharing it across callers carries no per-call state.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IHistoryCompensatingColumnSettingConverter) })]
    public class HistoryCompensatingColumnSettingConverter : ReferenceTypeConverter<ObmeDor.Core.DomainModel.Pipelines.Transforms.History.HistoryCompensatingColumnSettings, SHistoryCompensatingColumnSettings>, IHistoryCompensatingColumnSettingConverter
    {
        private readonly IColumnIdConverter _columnIdConverter;
        private readonly IColumnDataTypeConverter _dataTypeConverter;
        private readonly IDatabaseObjectNameConverter _databaseObjectNameConverter;

        public HistoryCompensatingColumnSettingConverter(IColumnIdConverter columnIdConverter, IColumnDataTypeConverter dataTypeConverter, IDatabaseObjectNameConverter databaseObjectNameConverter)
        {
            _columnIdConverter = columnIdConverter;
            _dataTypeConverter = dataTypeConverter;
            _databaseObjectNameConverter = databaseObjectNameConverter;
        }

        // The domain property OutputColumnId is written to the serialized ColumnId field.
        protected override SHistoryCompensatingColumnSettings ToSerializationModelWhenNotNull(ObmeDor.Core.DomainModel.Pipelines.Transforms.History.HistoryCompensatingColumnSettings domainModel) =>
            new SHistoryCompensatingColumnSettings
            {
                ColumnId = _columnIdConverter.ToSerializationModel(domainModel.OutputColumnId),
                Name = _databaseObjectNameConverter.ToSerializationModel(domainModel.Name),
                DataType = _dataTypeConverter.ToSerializationModel(domainModel.DataType)
            };

        // Arguments go to the domain constructor by position in the order id, name, data type, and
        // are read back from ColumnId, Name and DataType.
        protected override ObmeDor.Core.DomainModel.Pipelines.Transforms.History.HistoryCompensatingColumnSettings ToDomainModelWhenNotNull(SHistoryCompensatingColumnSettings serializationModel) =>
            new ObmeDor.Core.DomainModel.Pipelines.Transforms.History.HistoryCompensatingColumnSettings(
                _columnIdConverter.ToDomainModel(serializationModel.ColumnId),
                _databaseObjectNameConverter.ToDomainModel(serializationModel.Name),
                _dataTypeConverter.ToDomainModel(serializationModel.DataType));
    }
}
