using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Models.Preview;

/// <summary>
/// Successful preview that records which pipelines were previewed from sample data rather than from
/// their actual data.
/// </summary>
[UsedInTypeScript]
public class SampledPreviewResultViewModel : ISuccessfulPreviewViewModel
{
    private IPreviewTableViewModel _previewTable;
    private IReadOnlyCollection<IPipeline> _previewedFromSample;
    private bool _hasExceededRowLimit;

    public SampledPreviewResultViewModel(
        IPreviewTableViewModel previewTable,
        IReadOnlyCollection<IPipeline> previewedFromSample,
        bool hasExceededRowLimit)
    {
        _previewTable = previewTable;
        _previewedFromSample = previewedFromSample;
        _hasExceededRowLimit = hasExceededRowLimit;
    }

    public bool IsValid => true;

    public bool HasExceededRowLimit => _hasExceededRowLimit;

    public IPreviewTableViewModel Table => _previewTable;
    
    /// <summary> All pipelines for which the preview was based off the sample </summary>
    public IEnumerable<Guid> PreviewedFromSample =>
        _previewedFromSample.Select(p => p.Id.Value);

    /// <summary> True if preview is based on a previewed sample, and
    /// not the actual data. </summary>
    public bool IsFromSample => _previewedFromSample.Any();
}
