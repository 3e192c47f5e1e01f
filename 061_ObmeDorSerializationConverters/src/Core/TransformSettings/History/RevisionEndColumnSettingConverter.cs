/*
 * Converts the revision end column setting of history settings between domain and serialized
 * forms. It has the same shape as the revision and revision start converters: three injected field
 * converters for column id, name and data type, one object built per direction, and no state kept
 * between calls.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.Core.TransformSettings.History
{
    /// <summary>
    /// Autofac creates a single instance and exposes it only as IRevisionEndColumnSettingConverter.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IRevisionEndColumnSettingConverter) })]
    public class RevisionEndColumnSettingConverter : ReferenceTypeConverter<ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.RevisionEndColumnSettings, SHistoryRevisionEndColumnSettings>, IRevisionEndColumnSettingConverter
    {

        // The other column setting converters here inject these same three interfaces. A change to
        // the implementations behind them affects every one of those converters at once.
        private readonly IColumnIdConverter _columnIdConverter;
        private readonly IColumnDataTypeConverter _dataTypeConverter;
        private readonly IDatabaseObjectNameConverter _databaseObjectNameConverter;

        public RevisionEndColumnSettingConverter(IColumnIdConverter columnIdConverter, IColumnDataTypeConverter dataTypeConverter, IDatabaseObjectNameConverter databaseObjectNameConverter)
        {
            _columnIdConverter = columnIdConverter;
            _dataTypeConverter = dataTypeConverter;
            _databaseObjectNameConverter = databaseObjectNameConverter;
        }

        protected override SHistoryRevisionEndColumnSettings ToSerializationModelWhenNotNull(ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.RevisionEndColumnSettings domainModel) =>
            new SHistoryRevisionEndColumnSettings
            {
                ColumnId = _columnIdConverter.ToSerializationModel(domainModel.OutputColumnId),
                Name = _databaseObjectNameConverter.ToSerializationModel(domainModel.Name),
                DataType = _dataTypeConverter.ToSerializationModel(domainModel.DataType)
            };

        // Builds the domain object from id, name and data type, passed by position.
        protected override ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.RevisionEndColumnSettings ToDomainModelWhenNotNull(SHistoryRevisionEndColumnSettings serializationModel) =>
            new ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.RevisionEndColumnSettings(
                _columnIdConverter.ToDomainModel(serializationModel.ColumnId),
                _databaseObjectNameConverter.ToDomainModel(serializationModel.Name),
                _dataTypeConverter.ToDomainModel(serializationModel.DataType));
    }
}
