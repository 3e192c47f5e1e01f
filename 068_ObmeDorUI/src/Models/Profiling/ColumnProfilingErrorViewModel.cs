/*
 * Profiling result holding only an error message; IsValid is always false, so clients can tell it
 * from a successful result.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Profiling
{ 
    [UsedInTypeScript]
    public class ColumnProfilingErrorViewModel : IProfilingResultViewModel
    {
        public ColumnProfilingErrorViewModel(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; }
        public bool IsValid => false;
    }
}
