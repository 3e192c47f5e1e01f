/*
 * Carries the ad-hoc processing choices bound from the UI. Three nested selection objects each
 * pair a list of chosen ids or names with an AllSelected flag, and the factory reads both values.
 * The class also exposes the publish, migration and maintenance flags that the factory copies into
 * the configuration.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.UI.Processing;

/// <summary>
/// ViewModel for ad-hoc process options selection.
/// </summary>
[UsedInTypeScript]
public class AdHocProcessOptionsViewModel : ProcessOptionsBase
{
    public bool Publish { get; set; }
    public bool SkipPreviouslyMigratedPipelines { get; set; }
    /// <summary>
    /// The null! initializers mean these stay null unless the binder sets them. The factory
    /// dereferences all three without checks, so a missing selection throws NullReferenceException.
    /// </summary>
    public PipelineSelectionViewModel PipelineSelection { get; set; } = null!;
    public DataScriptsSelectionViewModel DataScriptsSelection { get; set; } = null!;
    public CompanySelectionViewModel CompanySelection { get; set; } = null!;
    public bool RunWarehouseMaintenance { get; set; }
    public bool ReorganizeData { get; set; }
}

[UsedInTypeScript]
public class PipelineSelectionViewModel
{
    public List<string> SelectedTags { get; set; } = new();
    public List<Guid> SelectedPipelineIds { get; set; } = new();
    /// <summary>
    /// By default every selection object starts with an empty list and AllSelected true.
    /// </summary>
    public bool AllSelected { get; set; } = true;
}

[UsedInTypeScript]
public class DataScriptsSelectionViewModel
{
    public List<Guid> SelectedIds { get; set; } = new();
    public bool AllSelected { get; set; } = true;
}

[UsedInTypeScript]
public class CompanySelectionViewModel
{
    public List<string> SelectedCompanies { get; set; } = new();
    public bool AllSelected { get; set; } = true;
}
