/*
 * Gets smart relationships for a pipeline by picking a cube-model provider that matches its data
 * source's package. Only data-source table loaders are handled. Every other pipeline case in Match
 * yields an empty list. Providers are copied into an array once per lifetime scope.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.Cube;

[InstancePerLifetimeScope]
public class SmartRelationshipsProvider
{
    private readonly IReadOnlyList<ISmartDataSourceCubeModel> _relationshipProviders;

    public SmartRelationshipsProvider(IEnumerable<ISmartDataSourceCubeModel> relationshipProviders)
    {
        _relationshipProviders = relationshipProviders.ToArray();
    }

    public IReadOnlyList<ISmartRelationship> SmartRelationships(IPipeline pipeline)
    {
        return pipeline.Match<IReadOnlyList<ISmartRelationship>>(
            dataSourceTableLoader =>
            {
                var dataSource = dataSourceTableLoader.Loader.DataSource.Resolve();
                // The first provider whose AppliesTo holds the package id wins, so with
                // overlapping providers the injected order decides.
                var relationshipProvider = _relationshipProviders.FirstOrDefault(p => p.AppliesTo.Contains(dataSource.PackageId));

                // No matching provider gives an empty list rather than an error.
                if (relationshipProvider == null)
                {
                    return [];
                }

                return relationshipProvider.DimensionRelationships(dataSourceTableLoader, dataSource);
            },
            _ => [],
            _ => [],
            _ => [],
            _ => [],
            _ => []);
    }
}
