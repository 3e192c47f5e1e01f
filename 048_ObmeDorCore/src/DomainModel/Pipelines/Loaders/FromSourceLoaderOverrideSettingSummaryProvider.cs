/*
 * Turns a source loader's per-column override options into summaries of columns whose database
 * name is updated.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.SummaryModel;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [SingleInstance]
    public class FromSourceLoaderOverrideSettingSummaryProvider
    {
        public IReadOnlyList<NamedColumnUpdateSettingSummary> SummarizeSettings(FromSourceLoaderOverrideSettings settings)
        {
            // Safe applies the lambda to each option's NameUpdateOptions and NotNull filters out
            // null results, so the list can be shorter than Options. Each kept entry pairs the
            // option key with the database name cast to string.
            return settings.Options.Select
                (option => option.Value.NameUpdateOptions.Safe(nameUpdateOptions => new NamedColumnUpdateSettingSummary(option.Key, (string)nameUpdateOptions.Database))).NotNull()
                .ToList();
        }
    }
}
