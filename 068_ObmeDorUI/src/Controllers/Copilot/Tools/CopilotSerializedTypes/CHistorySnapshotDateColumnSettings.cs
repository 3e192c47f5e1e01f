/*
 * Immutable record for snapshot-date column settings: an optional column identifier, an optional
 * database object name and a required Guid DateRelationship, each kept in a readonly field behind
 * an init-only property.
 */
using System;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Controllers.Copilot.Tools.CopilotSerializedTypes
{
    public record CHistorySnapshotDateColumnSettings(string? ColumnId, CDatabaseObjectName? Name, Guid DateRelationship)
    {
        private readonly string? _ColumnId = ColumnId;
        private readonly CDatabaseObjectName? _Name = Name;
        private readonly Guid _DateRelationship = DateRelationship;

        public string? ColumnId { get => _ColumnId; init => _ColumnId = value; }

        public CDatabaseObjectName? Name { get => _Name; init => _Name = value; }

        public Guid DateRelationship { get => _DateRelationship; init => _DateRelationship = value; }
    }
}
