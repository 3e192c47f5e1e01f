/*
 * Turns sequences of references into the objects they point to, calling Resolve only on references
 * whose IsValid is true. Each result is a lazy query, so validity is checked and Resolve runs
 * again whenever the sequence is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel;

public static class ReferenceExtensions {
    public static IEnumerable<IMutableProcessScript> ResolveValid(this IEnumerable<IMutableProcessScriptReference> references) {
        return references.Where(r => r.IsValid).Select(r => r.Resolve());
    }

    public static IEnumerable<IConfiguredDataSource> ResolveValid(this IEnumerable<IDataSourceReference> references) {
        return references.Where(r => r.IsValid).Select(r => r.Resolve());
    }

    public static IEnumerable<IPipeline> ResolveValid(this IEnumerable<IPipelineReference> references) {
        return references.Where(r => r.IsValid).Select(r => r.Resolve());
    }

    public static IEnumerable<ICommonPipelineDefinition> ResolveValid(this IEnumerable<ICommonPipelineDefinitionReference> references) {
        // Only this overload passes its resolved definitions through NotNull.
        return references.Where(r => r.IsValid).Select(r => r.Resolve()).NotNull();
    }
}
