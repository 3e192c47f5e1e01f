/*
 * Extends IJob and exposes, as read-only properties, the four sub-jobs and two providers it works
 * with; nothing in this contract fixes the order in which they run.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Processing;

public interface IProcessModelResourceJob : IJob
{
    CheckDataSourceLicenseJob CheckDataSourceLicenseJob { get; }

    IValidatingPublishAndProcessJob ValidatingPublishAndProcessJob { get; }

    CheckCubeNeedsRepublishingJob CheckCubeNeedsRepublishingJob { get; }

    PostProcessCleanupJob PostProcessCleanupJob { get; }

    IDesignModelSubResourcePropertiesProvider ModelSubResourcePropertiesProvider { get; }

    IOptimizeForWarehouseReportingProvider OptimizeForWarehouseReportingProvider { get; }
}
