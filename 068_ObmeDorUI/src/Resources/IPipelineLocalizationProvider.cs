/*
 * Yields the LocalizableString values that belong to a given pipeline.
 */
using System.Collections.Generic;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Resources
{
    public interface IPipelineLocalizationProvider
    {
        IEnumerable<LocalizableString> LocalizableStrings(IPipeline pipeline);
    }
}
