/*
 * Declares a factory that creates a non-null publish loader job for a table-loader pipeline and
 * model process options.
 */
using JetBrains.Annotations;
using ObmeDor.Core.DomainModel.Processing;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IPublishLoaderJobFactory
{
    [NotNull]
    IPublishLoaderJob Create([NotNull] IPipeline<IFromDataSourceTableLoader> pipeline, 
        [NotNull] ModelProcessOptions modelProcessOptions);
}
