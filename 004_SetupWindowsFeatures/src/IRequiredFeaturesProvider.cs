/*
 * Supplies the features the installer must find and enable.
 */
using System.Collections.Generic;

namespace Setup.WindowsFeatures
{
    public interface IRequiredFeaturesProvider
    {
        IEnumerable<IFeature> Get();
    }
}
