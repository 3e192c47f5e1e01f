/*
 * Converts the full history settings of a transform between domain and serialized forms by
 * delegating each part to a dedicated injected converter. One converter handles the list of
 * per-column tracking types, and one each handles the revision, revision start, revision end,
 * is-current and duration columns. No conversion logic lives here beyond mapping properties to
 * properties and turning the tracking-type sequence into a list or back into a sequence. Any new
 * history column setting needs a field, a constructor parameter and a line in each direction.
 */
using Autofac.AttributeExtensions;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.History;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.Core.TransformSettings.History
{
    /// <summary>
    /// Autofac registers this class as a single shared instance exposed through
    /// IHistorySettingsConverter.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IHistorySettingsConverter) })]
    public class HistorySettingsConverter : ReferenceTypeConverter<ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings.HistorySettings, SHistorySettings>, IHistorySettingsConverter
    {

        // Converts each element of the column tracking types, with one call per element.
        private readonly IHistoryColumnSettingsConverter _historyColumnSettingsConverter;
        private readonly IRevisionColumnSettingConverter _revisionColumnSettingConverter;
        private readonly IRevisionStartColumnSettingConverter _revisionStartColumnSettingConverter;
        private readonly IRevisionEndColumnSettingConverter _revisionEndColumnSettingConverter;
        private readonly IIsCurrentColumnSettingConverter _isCurrentColumnSettingConverter;
        private readonly IDurationColumnSettingConverter _durationColumnSettingConverter;

        public HistorySettingsConverter(
            IHistoryColumnSettingsConverter historyColumnSettingsConverter,
            IRevisionColumnSettingConverter revisionColumnSettingConverter,
            IRevisionStartColumnSettingConverter revisionStartColumnSettingConverter,
            IRevisionEndColumnSettingConverter revisionEndColumnSettingConverter,
            IIsCurrentColumnSettingConverter isCurrentColumnSettingConverter,
            IDurationColumnSettingConverter durationColumnSettingConverter)
        {
            _historyColumnSettingsConverter = historyColumnSettingsConverter;
            _revisionColumnSettingConverter = revisionColumnSettingConverter;
            _revisionStartColumnSettingConverter = revisionStartColumnSettingConverter;
            _revisionEndColumnSettingConverter = revisionEndColumnSettingConverter;
            _isCurrentColumnSettingConverter = isCurrentColumnSettingConverter;
            _durationColumnSettingConverter = durationColumnSettingConverter;
        }

        protected override SHistorySettings ToSerializationModelWhenNotNull(ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings.HistorySettings domainModel) =>
            new SHistorySettings
            {
                ColumnTrackingTypes = domainModel.ColumnTrackingTypes.Select(t => _historyColumnSettingsConverter.ToSerializationModel(t)).ToList(),
                RevisionColumnSettings = _revisionColumnSettingConverter.ToSerializationModel(domainModel.RevisionColumnSettings),
                IsCurrentColumnSettings = _isCurrentColumnSettingConverter.ToSerializationModel(domainModel.IsCurrentColumnSettings),
                RevisionEndColumnSettings = _revisionEndColumnSettingConverter.ToSerializationModel(domainModel.RevisionEndColumnSettings),
                DurationColumnSettings = _durationColumnSettingConverter.ToSerializationModel(domainModel.DurationColumnSettings),
                RevisionStartColumnSettings = _revisionStartColumnSettingConverter.ToSerializationModel(domainModel.RevisionStartColumnSettings)
            };

        // The domain constructor takes its arguments by position: tracking types, revision,
        // revision start, revision end, is-current, duration. This differs from the property order
        // used when serializing.
        protected override ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings.HistorySettings ToDomainModelWhenNotNull(SHistorySettings serializationModel) =>
            new ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings.HistorySettings(
            serializationModel.ColumnTrackingTypes.Select(t => _historyColumnSettingsConverter.ToDomainModel(t)),
            _revisionColumnSettingConverter.ToDomainModel(serializationModel.RevisionColumnSettings),
            _revisionStartColumnSettingConverter.ToDomainModel(serializationModel.RevisionStartColumnSettings),
            _revisionEndColumnSettingConverter.ToDomainModel(serializationModel.RevisionEndColumnSettings),
            _isCurrentColumnSettingConverter.ToDomainModel(serializationModel.IsCurrentColumnSettings),
            _durationColumnSettingConverter.ToDomainModel(serializationModel.DurationColumnSettings));
    }
}
