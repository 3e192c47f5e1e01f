/*
 * Asynchronously reports whether a license report already exists for the given license agreement
 * id.
 */
using System;
using System.Threading.Tasks;

namespace GalveDor.Core.Licensing
{
    public interface ILegacyLicenseRequestDuplicationChecker
    {
        Task<bool> Exists(Guid licenseAgreementId, LicenseReport licenseReport);
    }
}
