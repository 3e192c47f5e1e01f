/*
 * Describes a successful preview that also lists the source schema's columns. The table and the
 * row-limit flag are passed in ready made, and each source column exposes only its name and
 * caption. All values are set in the constructors and exposed through read-only properties.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Models.Preview;

[UsedInTypeScript]
public class PreviewWithSourceSchemaResultViewModel : ISuccessfulPreviewViewModel
{
    private IPreviewTableViewModel _previewTable;
    private IReadOnlyList<PreviewSourceColumnViewModel> _sourceColumns;
    private bool _hasExceededRowLimit;

    public PreviewWithSourceSchemaResultViewModel(
        IPreviewTableViewModel previewTable,
        IReadOnlyList<PreviewSourceColumnViewModel> sourceColumns,
        bool hasExceededRowLimit)
    {
        _previewTable = previewTable;
        _sourceColumns = sourceColumns;
        _hasExceededRowLimit = hasExceededRowLimit;
    }

    public bool IsValid => true;

    public bool HasExceededRowLimit => _hasExceededRowLimit;

    public IPreviewTableViewModel Table => _previewTable;

    public IReadOnlyList<PreviewSourceColumnViewModel> SourceColumns => _sourceColumns;
}

[UsedInTypeScript]
public class PreviewSourceColumnViewModel
{
    private SourceSchemaColumn _column;

    public PreviewSourceColumnViewModel(SourceSchemaColumn column)
    {
        _column = column;
    }

    /// <summary>
    /// Both properties read through to the wrapped schema column on each access instead of copying
    /// its values at construction.
    /// </summary>
    public string Name => _column.Name;
    public string Caption => _column.Caption;
}
