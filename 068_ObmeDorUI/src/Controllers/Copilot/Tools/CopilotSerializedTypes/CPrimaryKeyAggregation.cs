/*
 * Positional record holding a column id, object name and data type.
 */
namespace ObmeDor.UI.Controllers.Copilot.Tools.CopilotSerializedTypes;

public record CPrimaryKeyAggregation(string ColumnId, CDatabaseObjectName Name, CDataType DataType);
