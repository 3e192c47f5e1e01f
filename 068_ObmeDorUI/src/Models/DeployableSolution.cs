/*
 * Immutable record pairing a content key and name with solution versions.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models;

[UsedInTypeScript]
public record DeployableSolution(string ContentKey,string Name,IEnumerable<SolutionVersion> Versions);
