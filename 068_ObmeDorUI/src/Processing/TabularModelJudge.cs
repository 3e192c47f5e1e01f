/*
 * Binds one model resource at construction and answers whether it is tabular by passing that
 * resource to the resource-level judge.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Processing;

[InstancePerDependency]
public class TabularModelJudge : Core.DomainModel.ITabularModelJudge
{
    private readonly IModelResourceBase modelResource;
    private readonly ITabularModelResourceJudge tabularModelJudge;

    public TabularModelJudge(IModelResourceBase modelResource, ITabularModelResourceJudge tabularModelJudge)
    {
        this.modelResource = modelResource;
        this.tabularModelJudge = tabularModelJudge;
    }

    public bool IsTabular()
    {
        return tabularModelJudge.IsTabular(modelResource);
    }
}
