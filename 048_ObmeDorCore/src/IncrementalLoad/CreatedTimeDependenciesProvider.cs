/*
 * Collects the pipelines that a given pipeline depends on for created-time purposes by matching
 * each step and the loader against their variants. Only SQL statement steps, union steps, pipeline
 * loaders and warehouse query loaders contribute, and each passes its references through
 * ResolveValid. Dependencies from all steps come first, in step order, followed by those of the
 * loader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.IncrementalLoad
{
    [SingleInstance(As = new[] {typeof(ICreatedTimeDependenciesProvider)})]
    public class CreatedTimeDependenciesProvider : ICreatedTimeDependenciesProvider
    {
        public IEnumerable<IPipeline> CreatedTimeDependencies(IPipeline pipeline)
        {
            // Match takes one delegate per step variant by position; only the fourth (SQL
            // statement dependencies) and fifth (an optional union reference, giving zero or one
            // pipeline) return anything.
            return pipeline.Steps.SelectMany(s => s.Match(
                _ => Array.Empty<IPipeline>(),
                _ => Array.Empty<IPipeline>(),
                _ => Array.Empty<IPipeline>(),
                sql => sql.HydratedSqlStatementSettings.Dependencies.ResolveValid(),
                union => union.UnionSettings.UnionPipelineReference.ToEnumerableOrEmpty().ResolveValid(),
                _ => Array.Empty<IPipeline>(),
                _ => Array.Empty<IPipeline>(),
                _ => Array.Empty<IPipeline>(),
                _ => Array.Empty<IPipeline>(),
                _ => Array.Empty<IPipeline>(),
                _ => Array.Empty<IPipeline>(),
                _ => Array.Empty<IPipeline>())).Concat(GetDependenciesLoader(pipeline.Loader));
        }

        private static IEnumerable<IPipeline> GetDependenciesLoader(ILoader loader)
        {
            // Only the fifth and sixth loader variants contribute: a pipeline loader's single
            // source pipeline, and the tokens of a warehouse query loader's SQL statement.
            return loader.Match(
                _ => Array.Empty<IPipeline>(),
                _ => Array.Empty<IPipeline>(),
                _ => Array.Empty<IPipeline>(),
                _ => Array.Empty<IPipeline>(),
                pipelineLoader => pipelineLoader.SourcePipeline.ToEnumerable().ResolveValid(),
                warehouseQueryLoader => warehouseQueryLoader.SqlStatement.Tokens.ResolveValid());
        }
    }
}
