/*
 * Carries the same three positional fields as the primary key aggregation record.
 */
namespace ObmeDor.UI.Controllers.Copilot.Tools.CopilotSerializedTypes;

public record CRowCountAggregation(string ColumnId, CDatabaseObjectName Name, CDataType DataType);
