/*
 * Creates the retryable operation runner that ILicenseUpdater methods take.
 */
using Pelvazo.Utilities;

namespace GarmeFen.Core.Licensing;

public interface ILicenseUpdateRetryableRunnerFactory
{
    IRetryableOperationRunner Create();
}
