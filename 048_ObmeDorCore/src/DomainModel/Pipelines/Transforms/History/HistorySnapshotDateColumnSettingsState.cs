/*
 * Stored state of the history snapshot-date output column: its column id, display name and
 * optional date relationship.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;
using Pelvazo.Serialization;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.History;

public partial class HistorySnapshotDateColumnSettingsState : ICreatingOutputColumnSettings, ICommonColumnSettings
{
    /// <summary>
    /// Shared default display name for the generated snapshot date column.
    /// </summary>
    private static readonly DatabaseObjectName DefaultName = new(new DisplayName("Pelvazo_SnapshotDate"));
    

    /// <summary>
    /// Each call creates a fresh column id and leaves the date relationship unset.
    /// </summary>
    public static HistorySnapshotDateColumnSettingsState CreateDefault() => new(
        ColumnId.New(),
        DefaultName,
        null);

    public ColumnId OutputColumnId { get; }
    public IDatabaseObjectName Name { get; set; }
    public IRelationshipReferenceState? DateRelationship { get; set; }
}
