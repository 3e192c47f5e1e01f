/*
 * Carries one resource row for the model reporting calculation list, as filled in by
 * ModelReportingCalculationViewModelFactory. ResourcePath is relative to the model unless
 * IsReferenced is set.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Models;

[UsedInTypeScript]
public class ModelReportingCalculationViewModel
{
    public Guid ResourceId { get; set; }
    public Guid ParentId { get; set; }
    public string Name { get; set; }
    public string ResourceTypeName { get; set; }
    public string ResourceTypeCssClass { get; set; }
    public string ResourcePath { get; set; }
    public IEnumerable<string> Modules { get; set; }
    public bool IsReferenced { get; set; }
}
