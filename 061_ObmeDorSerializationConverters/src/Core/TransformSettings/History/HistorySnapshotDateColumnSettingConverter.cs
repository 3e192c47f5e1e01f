/*
 * Converts a history snapshot date column setting between the domain state object and its
 * serialized form. The output column id and the name go through the shared id and name converters.
 * The date relationship is converted by a relationship reference converter instead of a data type
 * converter. Both methods handle the same three fields, so they must be kept in step.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.History;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.Core.TransformSettings.History
{
    /// <summary>
    /// Autofac holds one instance for all callers of IHistorySnapshotDateColumnSettingConverter.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IHistorySnapshotDateColumnSettingConverter) })]
    public class HistorySnapshotDateColumnSettingConverter : ReferenceTypeConverter<ObmeDor.Core.DomainModel.Pipelines.Transforms.History.HistorySnapshotDateColumnSettingsState, SHistorySnapshotDateColumnSettings>, IHistorySnapshotDateColumnSettingConverter
    {

        private readonly IColumnIdConverter _columnIdConverter;
        private readonly IDatabaseObjectNameConverter _databaseObjectNameConverter;
        // Converts the DateRelationship value in both directions. This field is what sets this
        // converter apart from the data-type-based column converters.
        private readonly IRelationshipReferenceConverter _relationshipReferenceConverter;

        public HistorySnapshotDateColumnSettingConverter(IColumnIdConverter columnIdConverter, IDatabaseObjectNameConverter databaseObjectNameConverter, IRelationshipReferenceConverter relationshipReferenceConverter)
        {
            _columnIdConverter = columnIdConverter;
            _databaseObjectNameConverter = databaseObjectNameConverter;
            _relationshipReferenceConverter = relationshipReferenceConverter;
        }

        protected override SHistorySnapshotDateColumnSettings ToSerializationModelWhenNotNull(ObmeDor.Core.DomainModel.Pipelines.Transforms.History.HistorySnapshotDateColumnSettingsState domainModel) =>
            new SHistorySnapshotDateColumnSettings
            {
                ColumnId = _columnIdConverter.ToSerializationModel(domainModel.OutputColumnId),
                Name = _databaseObjectNameConverter.ToSerializationModel(domainModel.Name),
                DateRelationship = _relationshipReferenceConverter.ToSerializationModel(domainModel.DateRelationship)
            };

        // Arguments reach the state constructor by position as id, name, relationship.
        protected override ObmeDor.Core.DomainModel.Pipelines.Transforms.History.HistorySnapshotDateColumnSettingsState ToDomainModelWhenNotNull(SHistorySnapshotDateColumnSettings serializationModel) =>
            new ObmeDor.Core.DomainModel.Pipelines.Transforms.History.HistorySnapshotDateColumnSettingsState(
                _columnIdConverter.ToDomainModel(serializationModel.ColumnId),
                _databaseObjectNameConverter.ToDomainModel(serializationModel.Name),
                _relationshipReferenceConverter.ToDomainModel(serializationModel.DateRelationship));
    }
}
