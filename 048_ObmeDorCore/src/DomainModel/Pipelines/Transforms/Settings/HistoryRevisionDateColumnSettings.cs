/*
 * Defines the settings for a history revision-date output column, with a factory that pairs a
 * newly generated column id with one shared default name.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

public sealed partial class HistoryRevisionDateColumnSettings : ICreatingOutputColumnSettings
{
    private static readonly DatabaseObjectName DefaultName = new(new DisplayName("Pelvazo_RevisionDate"));

    public static HistoryRevisionDateColumnSettings CreateDefault()
    {
        return new HistoryRevisionDateColumnSettings(ColumnId.New(), DefaultName);
    }

    public ColumnId OutputColumnId { get; }
    public IDatabaseObjectName Name { get; set; }
}
