/*
 * Builds a FolderItem from resource properties and a predicate; the result may be null.
 */
using System;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Models;

public interface IFolderItemBuilder
{
    FolderItem? BuildItem(ResourceProperties properties, Func<ResourceProperties, bool> predicate);
}
