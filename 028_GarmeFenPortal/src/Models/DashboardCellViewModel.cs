/*
 * Plain data carried to the client for one dashboard cell: its resource identity, colors,
 * view-state keys, links and flags, with no behavior of its own.
 */
using System;
using System.Collections.Generic;

namespace GarmeFen.Portal.Models;

/// <summary>
/// A view model for a single dashboard cell.
/// </summary>
public class DashboardCellViewModel
{
    public Guid ResourceId;
    public string ResourceTypeName;
    public string ResourcePath;
    public Guid CellInstanceId;
    public string BackgroundColor;
    public string ForegroundColor;
    public string CellViewStateKey;
    public string ResourceViewStateKey;
    public bool IsEmbedded;
    public IEnumerable<ResourceLink> ResourceLinks;
    public bool HasCellSlicers;
    public bool HasQueryParameters;
    public bool IsPersisted;
}
