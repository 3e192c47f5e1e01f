using System.Collections.Generic;
using Pelvazo.DependencyInjection;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.QueryParts;

/// <summary>
/// The untyped entry point's innermost stage: hands each part to the builder registered for its
/// runtime type; a type without one is summarised as a single leaf node.
/// </summary>
public class DynamicQueryPartSummaryBuilder : IQueryPartSummaryBuilder<IQueryPart>
{
    public DynamicQueryPartSummaryBuilder(ILifetimeScope scope)
    {
        _scope = scope;
    }

    // The dynamic call binds T to the runtime type of the item. The typed builders are resolved
    // here, not in the constructor, because they take the untyped builder themselves.
    public IEnumerable<ISummaryNode> Build(IQueryPart item, IQueryPartInfoProvider infoProvider, params TypedTemplateInstance[] externalTemplateInstances)
        => (IEnumerable<ISummaryNode>)TypedBuild((dynamic)item, infoProvider, externalTemplateInstances);

    private IEnumerable<ISummaryNode> TypedBuild<T>(T item, IQueryPartInfoProvider infoProvider, TypedTemplateInstance[] externalTemplateInstances)
        where T : IQueryPart
        => _scope.TryResolve<IQueryPartSummaryBuilder<T>>(out var builder)
            ? builder.Build(item, infoProvider, externalTemplateInstances)
            : _fallback.Build(item, infoProvider, externalTemplateInstances);

    private readonly ILifetimeScope _scope;
    private readonly DefaultQueryPartNodeFactory _fallback = new();
}
