/*
 * Turns a resource id into model server connection info through the insecure resource service, and
 * is registered as a single shared instance.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.UI.ModelServers;

namespace ObmeDor.UI.Resources
{
	[SingleInstance(As = new[]
	{
		typeof (IInsecureServerConnectionInfoProvider)
	})]
	public class InsecureModelServerConnectionInfoProvider : IInsecureServerConnectionInfoProvider
	{
		private IInsecureResourceService _resources;
		private IHasCubeServerJudge _hasCubeServerJudge;

		public InsecureModelServerConnectionInfoProvider(IInsecureResourceService resources, IHasCubeServerJudge hasCubeServerJudge)
		{
			_resources = resources;
			_hasCubeServerJudge = hasCubeServerJudge;
		}

		public IServerConnectionInfo GetServerConnectionInfo(Guid resourceId)
		{
			MicrosoftModelServerResource modelServerResource = _resources.GetResourceForRead(resourceId) as MicrosoftModelServerResource;
			// The null test runs first, so Data is never read on a missing resource; a missing
			// resource, one of another type, or a cube the judge rejects all yield
			// ServerConnectionInfo.Null instead of null.
			if (modelServerResource == null || !_hasCubeServerJudge.HasCubeServer(modelServerResource.Data.Cube))
			{
				return ServerConnectionInfo.Null;
			}
			IServerConnectionInfo serverConnectionInfo = new MicrosoftModelServerConnectionInfo(modelServerResource);
			return serverConnectionInfo;
		}
	}
}
