/*
 * Successful preview: adds a table and a row limit flag, and redeclares IsValid with the custom
 * script type "true".
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Preview
{
    [UsedInTypeScript]
    public interface ISuccessfulPreviewViewModel : IPreviewResultViewModel
    {
        IPreviewTableViewModel Table { get; }

        bool HasExceededRowLimit { get; }

        [CustomTypeScriptType("true")]
        new bool IsValid { get; }
    }
}
