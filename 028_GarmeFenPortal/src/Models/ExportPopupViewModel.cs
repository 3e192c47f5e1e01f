/*
 * Data for the export popup: an export key, a resource count, licensed resources grouped by
 * solution, string lists of inaccessible and supporting resources, and flags for system export and
 * export version.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Models;

[UsedInTypeScript]
public class ExportPopupViewModel
{
    public Guid ExportKey { get; set; }
    public int ResourceCount { get; set; }
    public IReadOnlyCollection<SolutionResourcesViewModel>? LicensedResources { get; set; }
    public IReadOnlyCollection<string>? InaccessibleResources { get; set; }
    public IReadOnlyCollection<string>? SupportingResources { get; set; }
    public IReadOnlyCollection<string>? SupportingResourcesWithInvalidPath { get; set; }
    public bool ExportAsSystem { get; set; }
    public ExportVersion ExportVersion { get; set; }
}
