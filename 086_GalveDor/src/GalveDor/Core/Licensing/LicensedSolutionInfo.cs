/*
 * Holds a solution's name, key and dependent data source names. The constructor stores the values
 * as given, with no checks, and all three stay settable afterwards.
 */
using System.Collections.Generic;

namespace GalveDor.Core.Licensing
{
    public class LicensedSolutionInfo
    {
        public LicensedSolutionInfo(string name, string solutionKey, IEnumerable<string> dependentDataSources)
        {
            Name = name;
            SolutionKey = solutionKey;
            DependentDataSources = dependentDataSources;
        }

        public string SolutionKey { get; set; }

        public string Name { get; set; }

        public IEnumerable<string> DependentDataSources { get; set; }
    }
}
