/*
 * Lists recently active models and decides whether a last-processed time counts as recent.
 */
using GalveDor.Core.Licensing;
using System;
using Pelvazo.Licensing;

namespace ObmeDor.UI.Resources;

public interface IRecentActiveModelsProvider
{
    RecentActiveModelInformation[] SafeFetchRecentActiveModels();
    bool IsActive(DateTime? lastProcessed);
}
