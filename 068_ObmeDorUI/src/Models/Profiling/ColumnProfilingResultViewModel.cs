/*
 * Successful profiling result wrapping column data info; IsValid is always true, unlike the error
 * result sharing the same interface.
 */
using ObmeDor.UI.Models.Step;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Profiling
{
    [UsedInTypeScript]
    public class ColumnProfilingResultViewModel : IProfilingResultViewModel
    {
        public ColumnProfilingResultViewModel(ColumnDataInfoViewModel data)
        {
            Data = data;
        }

        public ColumnDataInfoViewModel Data { get; }
        public bool IsValid => true;
    }
}
