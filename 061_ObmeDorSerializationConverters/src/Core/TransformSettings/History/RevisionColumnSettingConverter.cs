/*
 * Converts the revision column setting used by HistorySettingsConverter between its domain and
 * serialized shapes. The column id, name and data type are each converted by an injected
 * converter, and the same three converters serve both directions. The pair of methods therefore
 * forms a round trip only as long as each field converter round-trips on its own.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.Core.TransformSettings.History
{
    /// <summary>
    /// Registered once with Autofac as the IRevisionColumnSettingConverter implementation. The
    /// fields are readonly, so the shared instance carries nothing between calls.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IRevisionColumnSettingConverter) })]
    public class RevisionColumnSettingConverter : ReferenceTypeConverter<ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.RevisionColumnSettings, SHistoryRevisionColumnSettings>, IRevisionColumnSettingConverter
    {
        private readonly IColumnIdConverter _columnIdConverter;
        private readonly IColumnDataTypeConverter _dataTypeConverter;
        private readonly IDatabaseObjectNameConverter _databaseObjectNameConverter;

        public RevisionColumnSettingConverter(IColumnIdConverter columnIdConverter, IColumnDataTypeConverter dataTypeConverter, IDatabaseObjectNameConverter databaseObjectNameConverter)
        {
            _columnIdConverter = columnIdConverter;
            _dataTypeConverter = dataTypeConverter;
            _databaseObjectNameConverter = databaseObjectNameConverter;
        }

        // Reads OutputColumnId from the domain object and stores it under the serialized name
        // ColumnId.
        protected override SHistoryRevisionColumnSettings ToSerializationModelWhenNotNull(ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.RevisionColumnSettings domainModel) =>
            new SHistoryRevisionColumnSettings
            {
                ColumnId = _columnIdConverter.ToSerializationModel(domainModel.OutputColumnId),
                Name = _databaseObjectNameConverter.ToSerializationModel(domainModel.Name),
                DataType = _dataTypeConverter.ToSerializationModel(domainModel.DataType)
            };

        // Constructor arguments are positional: id first, then name, then data type.
        protected override ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.RevisionColumnSettings ToDomainModelWhenNotNull(SHistoryRevisionColumnSettings serializationModel) =>
            new ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers.RevisionColumnSettings(
                _columnIdConverter.ToDomainModel(serializationModel.ColumnId),
                _databaseObjectNameConverter.ToDomainModel(serializationModel.Name),
                _dataTypeConverter.ToDomainModel(serializationModel.DataType));
    }
}
