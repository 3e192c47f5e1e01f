/*
 * Converts the is-current column setting between domain and serialized forms;
 * HistorySettingsConverter injects it as one of its six part converters. Each direction copies the
 * output column id, name and data type through the matching injected converter, so this class
 * holds no logic of its own and no mutable state.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.Core.TransformSettings.History
{
    /// <summary>
    /// Autofac keeps one instance and serves it wherever IIsCurrentColumnSettingConverter is
    /// requested.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IIsCurrentColumnSettingConverter) })]
    public class IsCurrentColumnSettingConverter : ReferenceTypeConverter<ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.IsCurrentColumnSettings, SHistoryIsCurrentColumnSettings>, IIsCurrentColumnSettingConverter
    {

        private readonly IColumnIdConverter _columnIdConverter;
        private readonly IColumnDataTypeConverter _dataTypeConverter;
        private readonly IDatabaseObjectNameConverter _databaseObjectNameConverter;

        public IsCurrentColumnSettingConverter(IColumnIdConverter columnIdConverter, IColumnDataTypeConverter dataTypeConverter, IDatabaseObjectNameConverter databaseObjectNameConverter)
        {
            _columnIdConverter = columnIdConverter;
            _dataTypeConverter = dataTypeConverter;
            _databaseObjectNameConverter = databaseObjectNameConverter;
        }

        // Maps the domain OutputColumnId to ColumnId. Name and data type keep their names on both
        // sides.
        protected override SHistoryIsCurrentColumnSettings ToSerializationModelWhenNotNull(ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.IsCurrentColumnSettings domainModel) =>
            new SHistoryIsCurrentColumnSettings
            {
                ColumnId = _columnIdConverter.ToSerializationModel(domainModel.OutputColumnId),
                Name = _databaseObjectNameConverter.ToSerializationModel(domainModel.Name),
                DataType = _dataTypeConverter.ToSerializationModel(domainModel.DataType)
            };

        // The domain constructor receives id, name and data type by position, in the same order
        // the serializing method writes them.
        protected override ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.IsCurrentColumnSettings ToDomainModelWhenNotNull(SHistoryIsCurrentColumnSettings serializationModel) =>
            new ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.IsCurrentColumnSettings(
                _columnIdConverter.ToDomainModel(serializationModel.ColumnId),
                _databaseObjectNameConverter.ToDomainModel(serializationModel.Name),
                _dataTypeConverter.ToDomainModel(serializationModel.DataType));
    }
}
