/*
 * Wraps a system pipeline index for the UI with a read-only name, description and id, and always
 * reports IsSystem as true. IndexType is written straight through to the wrapped index.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;

namespace ObmeDor.UI.Models;

[UsedInTypeScript]
public class SystemPipelineIndexViewModel : IPipelineIndexViewModel
{
    private readonly ISystemPipelineIndex index;

    public SystemPipelineIndexViewModel(ISystemPipelineIndex index)
    {
        this.index = index;
    }

    public string Name => index.Name;

    public string Description => index.Description;

    public string Id => index.Id;

    /// <summary>
    /// Builds a new list of column view models on every read.
    /// </summary>
    public IEnumerable<PipelineIndexColumnViewModel> Columns => index.Columns.Select(c => new PipelineIndexColumnViewModel(c)).ToList();
    
    public bool IsSystem => true;
    
    public PipelineIndexType IndexType
    {
        get => index.IndexType;
        set => index.IndexType = value;
    }
}
