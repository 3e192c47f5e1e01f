/*
 * Converts the revision start column setting of history settings in both directions between the
 * domain model and the serialization model. Each side is built from three values: the output
 * column id, the name and the data type, each converted by its own injected converter. The two
 * methods mirror each other, so converting out and back yields an equivalent setting whenever the
 * field converters do.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.Core.TransformSettings.History
{
    /// <summary>
    /// A single Autofac-managed instance serves every request for
    /// IRevisionStartColumnSettingConverter.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IRevisionStartColumnSettingConverter) })]
    public class RevisionStartColumnSettingConverter : ReferenceTypeConverter<ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.RevisionStartColumnSettings, SHistoryRevisionStartColumnSettings>, IRevisionStartColumnSettingConverter
    {
        private readonly IColumnIdConverter _columnIdConverter;
        private readonly IColumnDataTypeConverter _dataTypeConverter;
        private readonly IDatabaseObjectNameConverter _databaseObjectNameConverter;

        // All three dependencies come from the container; the constructor only stores them.
        public RevisionStartColumnSettingConverter(IColumnIdConverter columnIdConverter, IColumnDataTypeConverter dataTypeConverter, IDatabaseObjectNameConverter databaseObjectNameConverter)
        {
            _columnIdConverter = columnIdConverter;
            _dataTypeConverter = dataTypeConverter;
            _databaseObjectNameConverter = databaseObjectNameConverter;
        }

        // The serialized ColumnId is taken from the domain OutputColumnId.
        protected override SHistoryRevisionStartColumnSettings ToSerializationModelWhenNotNull(ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.RevisionStartColumnSettings domainModel) =>
            new SHistoryRevisionStartColumnSettings
            {
                ColumnId = _columnIdConverter.ToSerializationModel(domainModel.OutputColumnId),
                Name = _databaseObjectNameConverter.ToSerializationModel(domainModel.Name),
                DataType = _dataTypeConverter.ToSerializationModel(domainModel.DataType)
            };

        // Id, name and data type go to the domain constructor in that positional order.
        protected override ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.RevisionStartColumnSettings ToDomainModelWhenNotNull(SHistoryRevisionStartColumnSettings serializationModel) =>
            new ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.RevisionStartColumnSettings(
                _columnIdConverter.ToDomainModel(serializationModel.ColumnId),
                _databaseObjectNameConverter.ToDomainModel(serializationModel.Name),
                _dataTypeConverter.ToDomainModel(serializationModel.DataType));
    }
}
