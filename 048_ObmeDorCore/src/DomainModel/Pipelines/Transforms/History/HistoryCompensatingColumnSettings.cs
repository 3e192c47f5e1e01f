/*
 * Holds settings for an extra integer output column on history tables. CreateDefault builds them
 * with a fixed default name and a new ColumnId from ColumnId.New on each call. The id is
 * read-only, while the name and data type can be changed afterwards.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.History;

public sealed partial class HistoryCompensatingColumnSettings : ICreatingOutputColumnSettings, ICommonColumnSettings
{
    private static readonly DataType DefaultDataType = new IntegerDataType();

    private static readonly DatabaseObjectName DefaultName = new DatabaseObjectName(new DisplayName("Pelvazo_Compensating"));

    public static HistoryCompensatingColumnSettings CreateDefault() =>
        new(ColumnId.New(),
            DefaultName,
            DefaultDataType);

    public ColumnId OutputColumnId { get; }

    public IDatabaseObjectName Name { get; set; }

    public DataType DataType { get; set; }
}
