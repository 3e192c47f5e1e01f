/*
 * Immutable pairing of a group name with its read-only list of solution definition view models.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models;

[UsedInTypeScript]
public class SolutionGroupViewModel(string name, IReadOnlyList<SolutionDefinitionViewModel> solutions)
{
    public string Name { get; } = name;
    public IReadOnlyList<SolutionDefinitionViewModel> Solutions { get; } = solutions;
}
