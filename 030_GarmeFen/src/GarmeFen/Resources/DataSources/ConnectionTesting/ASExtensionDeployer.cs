/*
 * Deploys a fixed extension resource to an Analysis Services server, but only when reporting is
 * licensed and the server does not already have it. Autofac supplies the license and user
 * providers and creates one instance per lifetime scope, exposed as IASExtensionDeployer.
 */
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Licensing;
using GarmeFen.Resources.ASExtensions;
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.DataSources.ConnectionTesting
{
	[InstancePerLifetimeScope(As = new []{typeof(IASExtensionDeployer)})]
	public class ASExtensionDeployer : IASExtensionDeployer
	{
		private readonly ILicensedFeaturesProvider _licensedFeaturesProvider;
		private readonly IUserProvider _userProvider;

		private static readonly Guid ASExtensionResourceId = new Guid("45b02b87-0ce8-471e-96b2-b7f8abb51603");

		public ASExtensionDeployer(ILicensedFeaturesProvider licensedFeaturesProvider, IUserProvider userProvider)
		{
			_licensedFeaturesProvider = licensedFeaturesProvider;
			_userProvider = userProvider;
		}

		public void Deploy(ISimpleServerConnectionInfo serverConnectionInfo)
		{
			if (_licensedFeaturesProvider.IsLicensed("Feature.Reporting"))
			{
				// The resource is read with the current user's rights. The as-cast gives null when
				// the result is null or is not an ASExtension, and the null check below then skips
				// deployment.
				var asExtension = SecureResourceService.Static.GetResourceForRead(ASExtensionResourceId, _userProvider.User) as ASExtension;
			    if (asExtension != null && !asExtension.IsDeployedTo(serverConnectionInfo))
					asExtension.DeployTo(serverConnectionInfo);

			}
		}
	}
}
