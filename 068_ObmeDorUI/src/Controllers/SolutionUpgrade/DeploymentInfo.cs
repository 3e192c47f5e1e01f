/*
 * Holds a solution hash and a module list, and turns that list into either an all-modules or a
 * specified-modules choice.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
  public class DeploymentInfo
  {
    public DeploymentInfo(string solutionHash, List<string> modules)
    {
      SolutionHash = solutionHash;
      Modules      = modules;

      DataSourceFileVersions = new Dictionary<string, string>();
    }

    /// <summary>
    /// Blank info has a null hash and the full module list.
    /// </summary>
    public static DeploymentInfo CreateBlank() => new DeploymentInfo(null, AllModules);

    [CanBeNull]
    public string        SolutionHash { get; }
    public List<string> Modules      { get; }

    public Dictionary<string, string> DataSourceFileVersions { get; set; }

    public IModulesToDeploy ModulesToDeploy()
    {
      // SequenceEqual is order sensitive, so the same entries in another order yield
      // SpecifiedModules.
      return Modules.SequenceEqual(AllModules) ? (IModulesToDeploy) new AllModules() : new SpecifiedModules(Modules);
    }

    public static List<string> AllModules =>
      new List<string>
      {
        "e5dd5a30-d536-4b9b-b9e4-f829385a2656",
      };
  }
}
