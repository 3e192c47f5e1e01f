/*
 * A named feature with fixed dependencies, for prerequisites that need no logic; if none are
 * passed, the dependencies are an empty array.
 */
using System.Collections.Generic;

namespace Setup.WindowsFeatures
{
    public class Feature : IFeature
    {
        public Feature(string name, params IFeature[] dependencies)
        {
            Name = name;
            Dependencies = dependencies;
        }

        public string Name { get; }

        public IEnumerable<IFeature> Dependencies { get; }
    }
}
