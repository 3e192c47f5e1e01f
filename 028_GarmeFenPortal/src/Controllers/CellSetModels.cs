/*
 * Immutable request records for cell-set queries: a batch pairs shared global filters with several
 * cell-set requests, a refresh wraps one, and each request carries its query, slicer selections,
 * expand/collapse and ordering.
 */
using System;
using System.Web.Mvc;

using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources;
using Pelvazo.Cryptography;
using Pelvazo.Reflection;


namespace GarmeFen.Portal.Controllers;

public record CellSetsRequest (
    CellSetRequest GlobalFilters,
    CellSetRequest[] CellSets
);

public record RealTimeRefreshRequest(
    CellSetRequest CellSet
);

/// <summary>
/// IncludeSlicers is true unless the caller sets it to false.
/// </summary>
[UsedInTypeScript]
public record CellSetRequest (
    Guid ResourceId,
    string RequestId,
    CellSetQuery Query,
    SlicerSelections[] Slicers,
    ExpandCollapseRequest[] ExpandCollapses,
    OrderByRequest[] OrderBy,
    bool IncludeSlicers = true
) : IQueryRequest;

/// <summary>
/// SelectAll is nullable, so it can also be left unset.
/// </summary>
[UsedInTypeScript]
public record SlicerSelections (
    string Hierarchy,
    string[][] Toggled,
    bool? SelectAll
);
