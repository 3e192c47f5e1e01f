/*
 * Resolves server connection info for a resource id through the insecure resource service. It
 * returns the OLAP data source's connection info, or the shared ServerConnectionInfo.Null when the
 * resource is not an OLAP data source.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Resources.DataSources;

[SingleInstance(As = new[] { typeof(IInsecureServerConnectionInfoProvider)})]
public class InsecureOlapDataSourceConnectionInfoProvider : IInsecureServerConnectionInfoProvider
{
    private readonly IInsecureResourceService _resources;
    public InsecureOlapDataSourceConnectionInfoProvider(IInsecureResourceService resources)
    {
        _resources = resources;
    }
    public IServerConnectionInfo GetServerConnectionInfo(Guid resourceId)
    {
        var resource = _resources.GetResourceForRead(resourceId);
        // A resource of any other type, or a null result from the lookup, falls through the
        // null-conditional to ServerConnectionInfo.Null instead of returning null.
        return (resource as OlapDataSource)?.CreateServerConnectionInfo() ?? ServerConnectionInfo.Null;
    }
}
