using System;
using GarmeFen.Core.Copilot;
using ObmeDor.UI.Models.Shared;

namespace ObmeDor.UI.Copilot.PipelineSummary;

/// <summary>
/// A parameter's data type as the copilot reads and writes it: the name of the view data type the
/// parameter editor offers (Binary, Boolean, Date, DateTime, Integer, Numeric, String).
/// </summary>
public static class CopilotDataTypeHelper
{
    public static string Serialize(Core.Relational.DataType dataType) => dataType.ToViewDataType().ToString();

    /// <summary>
    /// Gives the default domain type for the name, as the parameter editor does when its type is
    /// changed; an unknown name (or a picklist) is the assistant's mistake.
    /// </summary>
    public static Core.Relational.DataType Parse(string dataType)
    {
        if (!Enum.TryParse<DataType>(dataType, true, out var viewDataType) || viewDataType == DataType.Picklist)
        {
            throw new InvalidToolUsageException($"Unknown parameter data type '{dataType}'");
        }

        return DataTypeViewModelConverter.CreateDefaultForDataType(viewDataType);
    }
}
