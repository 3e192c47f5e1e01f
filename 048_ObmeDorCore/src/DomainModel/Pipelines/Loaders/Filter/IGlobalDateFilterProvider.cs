/*
 * Declares a contract that returns a mutable group of loader clauses for a given model and
 * pipeline, both required non-null.
 */
using JetBrains.Annotations;
using ObmeDor.Core.DomainModel.Pipelines.Filter;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter
{
    public interface IGlobalDateFilterProvider
    {
        IMutableClauseGroup<LoaderClause> GetGlobalFilter([NotNull] IReadOnlyModel model, [NotNull] IPipeline pipeline);
    }
}
