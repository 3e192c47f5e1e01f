/*
 * Describes a resource for a context menu: boolean capability flags, optional name, description,
 * notes and path text, a permission map and a list of download options, all settable after
 * construction.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models;

namespace GarmeFen.Portal.Controllers;

[UsedInTypeScript]
public record ClientResourceContextMenuInfo
{
    /// <summary>
    /// Both collections are created here so a new instance never starts with null collections; the
    /// public setters can still replace them later.
    /// </summary>
    public ClientResourceContextMenuInfo()
    {
        Permissions = new Dictionary<string, bool>();
        DownloadOptions = new List<DownloadOptionItem>();
    }

    public Dictionary<string, bool> Permissions { get; set; }
    public bool CanHaveChildren { get; set; }
    public Guid? SharedParentId { get; set; }
    public bool CanBeCutCopied { get; set; }
    public bool CanChangeSecurity { get; set; }
    public bool HasRootResources { get; set; }
    public bool AreFavorites { get; set; }
    public string? ViewerUrl { get; set; }

    public string? ResourceName { get; set; }
    public string? Description { get; set; }
    public string? Notes { get; set; }
    public string? Path { get; set; }

    public bool CanExport { get; set; }

    public List<DownloadOptionItem> DownloadOptions { get; set; }

    /// <summary>
    /// The four MayContain flags are independent booleans, and each stays false until a caller sets
    /// it.
    /// </summary>
    public bool MayContainConnection { get; set; }
    public bool MayContainSchemaObjects { get; set; }
    public bool MayContainResourceReferences { get; set; }
    public bool MayContainReviewableResources { get; set; }
}
