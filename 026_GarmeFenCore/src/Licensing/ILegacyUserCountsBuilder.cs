/*
 * Declares building legacy user counts for a requested license key.
 */
using Pelvazo.Licensing;
using GalveDor.Core.Licensing;

namespace GarmeFen.Core.Licensing
{
    public interface ILegacyUserCountsBuilder
    {
        LegacyUserCounts Build(System.Guid requestedLicenseKey);
    }
}
