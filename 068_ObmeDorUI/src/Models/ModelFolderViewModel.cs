/*
 * Read-only projection of a folder's resource properties, giving its id, default-culture name,
 * tags and parent id.
 */
namespace ObmeDor.UI.Models;

using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;

public class ModelFolderViewModel
{
    private readonly ResourceProperties folderProperties;

    public ModelFolderViewModel(ResourceProperties folderProperties)
    {
        this.folderProperties = folderProperties;
    }

    public Guid ResourceId => folderProperties.Id;

    public string Name => folderProperties.Name.DefaultCultureValue;

    public IEnumerable<string> Tags => folderProperties.TagList;

    /// <summary>
    /// Reads Parent.Id directly, so it expects properties that have a parent.
    /// </summary>
    public Guid ParentResourceId => folderProperties.Parent.Id;
}
