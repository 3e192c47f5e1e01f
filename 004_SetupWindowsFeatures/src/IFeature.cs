/*
 * A Windows optional feature name plus the features it needs first.
 */
using System.Collections.Generic;

namespace Setup.WindowsFeatures
{
    public interface IFeature
    {
        string Name { get; }

        IEnumerable<IFeature> Dependencies { get; }
    }
}
