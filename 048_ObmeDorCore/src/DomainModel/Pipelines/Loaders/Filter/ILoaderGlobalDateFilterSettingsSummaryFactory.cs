/*
 * Declares a factory that turns non-null loader global date filter settings, together with a model
 * that carries no nullability mark, into a summary object.
 */
using JetBrains.Annotations;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter
{
    public interface ILoaderGlobalDateFilterSettingsSummaryFactory
    {
        LoaderGlobalDateFilterSettingsSummary CreateSummary(IReadOnlyModel model, [NotNull] LoaderGlobalDateFilterSettings settings);
    }
}
