/*
 * Describes a model's solution: its name, current version, upgrade and edit permissions, and the
 * versions on offer.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models;

[UsedInTypeScript]
public class ModelSolutionViewModel
{
    public string Name { get; set; }
    public string Version { get; set; }
    public bool CanUpgrade { get; set; }
    public bool CanEnableEditing { get; set; }
    public IEnumerable<SolutionVersion> AvailableVersions { get; set; }
}
