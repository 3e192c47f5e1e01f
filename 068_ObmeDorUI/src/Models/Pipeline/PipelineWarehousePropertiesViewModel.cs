/*
 * Wraps warehouse statistics for display, passing the row counts through and formatting the last
 * process time as text.
 */
using Pelvazo.Collections;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Controllers.Helper;

namespace ObmeDor.UI.Models.Pipeline;

public class PipelineWarehousePropertiesViewModel
{
    private readonly PipelineWarehouseProperties _pipelineWarehouseProperties;
    private readonly IDisplayValueFormatter _displayValueFormatter;

    public PipelineWarehousePropertiesViewModel(PipelineWarehouseProperties pipelineWarehouseProperties, IDisplayValueFormatter displayValueFormatter)
    {
        _pipelineWarehouseProperties = pipelineWarehouseProperties;
        _displayValueFormatter = displayValueFormatter;
    }

    public long? WarehouseTableRowCount => _pipelineWarehouseProperties.WarehouseTableRowCount;
    public long? StagingTableRowCount => _pipelineWarehouseProperties.StagingTableRowCount;
    /// <summary>
    /// Null when there is no process time. Otherwise the UTC timestamp is converted to the local
    /// time of the machine running this code and formatted on every read.
    /// </summary>
    public string? LastProcessTime => _pipelineWarehouseProperties.LastProcessTime.Select(ToLocalTime).Select(FormatAsString).OrNull();

    private static DateTime ToLocalTime(ObmeDor.Core.Warehouse.WarehouseTimeStamp value)
    {
        return value.ToDateTimeUtc().ToLocalTime();
    }

    private string FormatAsString(DateTime value)
    {

        // Formats the value as a DateTime data type, so it follows the same display rules as other
        // date-time values.
        return _displayValueFormatter.FormatValue(new DateTimeDataType(), value);
    }
}
