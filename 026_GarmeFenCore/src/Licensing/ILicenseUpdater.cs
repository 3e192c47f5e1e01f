/*
 * Updates a license by key using a caller-supplied retryable runner; both methods share the same
 * signature and result type.
 */
using System;
using Pelvazo.Utilities;

namespace GarmeFen.Core.Licensing;

public interface ILicenseUpdater
{
    LicenseUpdateResult UpdateLicenseSafe(IRetryableOperationRunner retryableOperationRunner, Guid licenseKey);
    LicenseUpdateResult UpdateLicense(IRetryableOperationRunner retryableOperationRunner, Guid licenseKey);
}
