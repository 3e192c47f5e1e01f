/*
 * Wraps a folder for the TypeScript client, exposing its id, name and the chain of ancestor path
 * parts built from the folder's ancestry properties.
 */
namespace ObmeDor.UI.Models;

using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;

[UsedInTypeScript]
public class FolderPathViewModel
{
    private readonly Folder folder;

    public FolderPathViewModel(Folder folder)
    {
        this.folder = folder;
    }

    /// <summary>
    /// Reverses the order in which AncestryProperties yields ancestors. The mapping is deferred, so
    /// each enumeration creates fresh part view models.
    /// </summary>
    public IEnumerable<ResourcePathPartViewModel> BasePathParts =>
        folder.AncestryProperties.Reverse().Select(rp => new ResourcePathPartViewModel(rp));

    public Guid FolderId => folder.Id;

    public string FolderName => folder.Name.Value;
}
