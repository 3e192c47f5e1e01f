/*
 * Creates column data info view models from profiling results. It supplies the display value
 * formatter it was given, so callers pass only the data and its type.
 */
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;
using ObmeDor.UI.Controllers.Helper;

namespace ObmeDor.UI.Models.Step;

public class ColumnDataInfoViewModelFactory : IColumnDataInfoViewModelFactory
{
    private readonly IDisplayValueFormatter _displayValueFormatter;

    public ColumnDataInfoViewModelFactory(IDisplayValueFormatter displayValueFormatter)
    {
        _displayValueFormatter = displayValueFormatter;
    }

    /// <summary>
    /// Each call returns a new view model.
    /// </summary>
    public ColumnDataInfoViewModel Build(ColumnDataInfo dataInfo, DataType dataType)
    {
        return new ColumnDataInfoViewModel(dataInfo, dataType, _displayValueFormatter);
    }
}
