/*
 * Immutable record that pairs an optional column identifier with an optional database object name
 * for the revision-date column; either may be null.
 */
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Controllers.Copilot.Tools.CopilotSerializedTypes
{
    public record CHistoryRevisionDateColumnSettings(string? ColumnId, CDatabaseObjectName? Name)
    {
        private readonly string? _ColumnId = ColumnId;
        private readonly CDatabaseObjectName? _Name = Name;

        public string? ColumnId { get => _ColumnId; init => _ColumnId = value; }

        public CDatabaseObjectName? Name { get => _Name; init => _Name = value; }
    }
}
