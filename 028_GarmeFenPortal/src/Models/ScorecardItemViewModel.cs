/*
 * Plain data for scorecard rows. ScorecardItemViewModel holds a row's display values, colors,
 * status icons, history, links and child rows, and ScorecardItemLinkViewModel describes one link.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Resources.Scorecards;

namespace GarmeFen.Portal.Models;

public class ScorecardItemViewModel
{
    public Guid Id;
    public string? Name;
    public string? Actual;
    public string? Target;
    public string? Anchor;
    public string? Variance;
    public string? Previous;
    public string? Trend;
    public bool IsValid;
    public bool IsTrendValid;
    public bool IsNonKpiRollup;
    public bool IsRollupHidden;
    public double? RollupValue;
    public double? TrendValue;
    public string? TrendColor;
    public bool LessIsBetter;
    public string? StatusColor;
    public StatusIconSet StatusIcons;
    /// <summary>
    /// ScorecardViewModelFactory fills this with a deferred sequence of child rows, so the tree
    /// nests through this field.
    /// </summary>
    public IEnumerable<ScorecardItemViewModel>? Children;
    public IEnumerable<ResourceLink>? Links;
    public IEnumerable<double?>? History;
    public bool HasDrillAcrossLink;
}

public class ScorecardItemLinkViewModel
{
    public Guid? Id;
    public string? Name;
    public string? ResourceType;
    public string? IconClass;
    public bool IsDrillAcross;
}
