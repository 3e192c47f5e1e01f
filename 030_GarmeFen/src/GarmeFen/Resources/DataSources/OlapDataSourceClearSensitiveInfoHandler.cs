/*
 * Clears sensitive data from an OLAP data source by blanking its impersonation password.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.DataSources;

[SingleInstance(As = new[] { typeof(IResourceClearSensitiveInfoHandler<OlapDataSource>) })]
public class OlapDataSourceClearSensitiveInfoHandler : IResourceClearSensitiveInfoHandler<OlapDataSource>
{
    public void HandleCleanSensitiveInfo(OlapDataSource resource)
    {
        resource.ImpersonationCredentials.Password = string.Empty;
    }
}
