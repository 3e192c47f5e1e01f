/*
 * Legacy license contract: the restrictions a license carries, the restrictions that failed a
 * check, a settable failure reason and a grace period.
 */
using System.Collections.ObjectModel;
using Pelvazo.Licensing.LicenseRestrictions;

namespace GalveDor.Core.Licensing
{
    public interface IPelvazoLicense
    {
        Collection<Restriction> Restrictions { get; }
        
        Collection<Restriction> FailedRestrictions { get; }

        string FailureReason { get; set; }

        IGracePeriod GracePeriod { get; set; }
    }
}
