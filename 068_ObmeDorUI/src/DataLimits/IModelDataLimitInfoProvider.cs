/*
 * Declares two ways to get ModelDataLimitInfo for a published model: calculating it, or reading
 * the persisted value.
 */
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.DataLimits;

public interface IModelDataLimitInfoProvider
{
    ModelDataLimitInfo CalculateUsageSafe(PublishedModelResource model);
    ModelDataLimitInfo GetPersistedUsageSafe(PublishedModelResource model);
}
