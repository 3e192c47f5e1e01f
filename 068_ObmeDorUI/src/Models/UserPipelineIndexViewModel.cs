/*
 * Wraps a user-defined pipeline index for the UI and reports IsSystem as false. Edits to name,
 * description, uniqueness and index type pass straight to the wrapped index. Unlike the system
 * wrapper, it exposes IsUnique.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;

namespace ObmeDor.UI.Models;

[UsedInTypeScript]
public class UserPipelineIndexViewModel : IPipelineIndexViewModel
{
    private readonly IPipelineIndex index;

    public UserPipelineIndexViewModel(IPipelineIndex index)
    {
        this.index = index;
    }

    public string Name
    {
        get => index.Name;
        set => index.Name = value;
    }

    public string Description
    {
        get => index.Description;
        set => index.Description = value;
    }

    public bool IsUnique
    {
        get => index.IsUnique;
        set => index.IsUnique = value;
    }

    public string Id => index.Id;

    /// <summary>
    /// Each read builds a new list, so adding or removing items in the returned list does not
    /// change the index.
    /// </summary>
    public IEnumerable<PipelineIndexColumnViewModel> Columns => index.Columns.Select(c => new PipelineIndexColumnViewModel(c)).ToList();
    
    public bool IsSystem => false;
    
    public PipelineIndexType IndexType
    {
        get => index.IndexType;
        set => index.IndexType = value;
    }
}
