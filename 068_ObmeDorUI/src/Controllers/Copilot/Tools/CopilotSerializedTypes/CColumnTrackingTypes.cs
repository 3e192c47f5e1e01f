/*
 * Immutable record that bundles an optional column identifier, optional update options and a
 * required tracking type. Each constructor value lands in a readonly field, which an init-only
 * property reads and can replace during initialization.
 */
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Controllers.Copilot.Tools.CopilotSerializedTypes
{
    public record CColumnTrackingTypes(string? ColumnId, CColumnUpdateOptions? Options, SColumnTrackingType TrackingType)
    {
        private readonly string? _ColumnId = ColumnId;
        private readonly CColumnUpdateOptions? _Options = Options;
        private readonly SColumnTrackingType _TrackingType = TrackingType;

        public string? ColumnId { get => _ColumnId; init => _ColumnId = value; }

        public CColumnUpdateOptions? Options { get => _Options; init => _Options = value; }

        public SColumnTrackingType TrackingType { get => _TrackingType; init => _TrackingType = value; }
    }
}
