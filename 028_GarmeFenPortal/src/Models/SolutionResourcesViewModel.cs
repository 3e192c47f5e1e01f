/*
 * Names of resources grouped under one solution, as listed in the export popup.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Models;

[UsedInTypeScript]
public class SolutionResourcesViewModel
{
    public string? SolutionName { get; set; }
    public IEnumerable<string>? Resources { get; set; }
}
