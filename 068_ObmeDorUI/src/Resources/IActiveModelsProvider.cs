/*
 * Fetches active model information as an array, optionally limited to recent models.
 */
using GalveDor.Core.Licensing;

namespace ObmeDor.UI.Resources;

public interface IActiveModelsProvider
{
    RecentActiveModelInformation[] SafeFetchActiveModels(bool recentOnly);
}
