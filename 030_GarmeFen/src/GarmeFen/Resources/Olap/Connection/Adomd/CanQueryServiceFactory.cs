/*
 * Creates a new CanQueryService on each call, with a cache taken from CanQueryCacheFactory at that
 * moment. So the factory override active when Create runs decides which cache that service keeps.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Olap.Adomd;
using Pelvazo.Query.Connections;

namespace GarmeFen.Resources.Olap.Connection.Adomd;

[SingleInstance(As = [typeof(ICanQueryServiceFactory)])]
public class CanQueryServiceFactory : ICanQueryServiceFactory
{
    private IAdomdDataManagerFactory _adomdDataManagerFactory;

    public CanQueryServiceFactory(IAdomdDataManagerFactory adomdDataManagerFactory)
    {
        _adomdDataManagerFactory = adomdDataManagerFactory;
    }

    public ICanQueryService Create()
    {
        return new CanQueryService(_adomdDataManagerFactory, CanQueryCacheFactory.Create());
    }
}
