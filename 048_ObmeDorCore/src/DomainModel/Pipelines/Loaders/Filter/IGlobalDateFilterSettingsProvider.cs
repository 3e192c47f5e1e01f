/*
 * Declares a contract that returns non-null global date filter settings for a given, non-null
 * read-only model.
 */
using JetBrains.Annotations;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;

public interface IGlobalDateFilterSettingsProvider
{
    [NotNull]
    GlobalDateFilterSettings GetGlobalDateFilterSettings([NotNull] IReadOnlyModel model);
}
