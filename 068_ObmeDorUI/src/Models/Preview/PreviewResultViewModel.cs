/*
 * Defines the two result shapes a preview can return. The successful one wraps the column ids and
 * formatted rows in a table model and adds the row-limit flag; the error one carries only a
 * message. IsValid is fixed per class, true or false, so consumers can tell them apart.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Preview;

public class PreviewViewModel : ISuccessfulPreviewViewModel
{
    public PreviewViewModel(
        IReadOnlyList<string> columnIds,
        IReadOnlyList<string[]> formattedRows,
        bool hasExceededRowLimit)
    {
        HasExceededRowLimit = hasExceededRowLimit;
        Table = new PreviewTableViewModel(columnIds, formattedRows);
    }

    public bool IsValid => true;
        
    public bool HasExceededRowLimit { get; }

    public IPreviewTableViewModel Table { get; private set; }
}

[UsedInTypeScript]
public class PreviewErrorViewModel : IPreviewResultViewModel
{
    public PreviewErrorViewModel(string errorMessage)
    {
        ErrorMessage = errorMessage;
    }
        
    [CustomTypeScriptType("false")]
    public bool IsValid => false;
        
    public string ErrorMessage { get; private set; }
}
