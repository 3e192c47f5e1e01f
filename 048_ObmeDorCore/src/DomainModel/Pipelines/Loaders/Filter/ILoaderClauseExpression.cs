/*
 * Declares a loader clause expression that can produce a non-null copy of itself through Clone.
 */
using JetBrains.Annotations;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;

public interface ILoaderClauseExpression
{
    [NotNull]
    ILoaderClauseExpression Clone();
}
