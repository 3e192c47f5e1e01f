/*
 * Plain data for one entry in a folder listing, filled in by FolderItemBuilder.
 */
using System;

namespace GarmeFen.Portal.Models;

public class FolderItem
{
    public Guid Id;
    public string? Path;
    public string? Name;
    public string? ResourceTypeName;
    public string? Icon;
    public string? Description;
    public int ChildCount;
    public bool IsDownload;
}
