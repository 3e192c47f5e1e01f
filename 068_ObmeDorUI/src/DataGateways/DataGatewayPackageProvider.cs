/*
 * Looks up the newest gateway and installer packages by building a search constraint from the
 * package info and passing it to the latest-packages lookup. A missing gateway only logs a warning
 * and yields null. A missing installer throws DataGatewayPackageNotFoundException naming the
 * installer id.
 */
using GarmeFen.Core.Resources;
using System;
using NuGet;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using Serilog;
using ILogger = Serilog.ILogger;
using ObmeDor.NuGet;
using ObmeDor.UI.Models;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Collections;
using ObmeDor.Core;

namespace ObmeDor.UI.DataGateways
{
    /// <summary>
    /// Thrown when no installer package matches. The message names the package id that was searched
    /// for.
    /// </summary>
    public class DataGatewayPackageNotFoundException : Exception
    {
        public DataGatewayPackageNotFoundException(string packageId) : base($"Could not find Data Gateway \"{packageId}\" on the current nuget feeds.")
        {
        }
    }
	
	[SingleInstance(As = new[] { typeof(IDataGatewayPackageProvider) })]
	public class DataGatewayPackageProvider : IDataGatewayPackageProvider
    {
        private readonly ILatestAvailablePackages packages;
        private readonly IDataGatewayPackageInfo gatewayPackageInfo;
        private readonly IDataGatewayPackageConstraints packageConstraints;
        private readonly ILogger logger;

        public DataGatewayPackageProvider(ILatestAvailablePackages packages, IDataGatewayPackageInfo gatewayPackageInfo, IDataGatewayPackageConstraints packageConstraints, ILogger logger)
        {
            this.packages = packages;
            this.gatewayPackageInfo = gatewayPackageInfo;
            this.packageConstraints = packageConstraints;
            this.logger = logger;
        }

        public async Task<IPackage> GetLatestCompatibleDataGateway(CancellationToken cancellationToken)
        {
            var results = await packages.FindLatestPackages(packageConstraints.GetDataGatewayPackageConstraint(gatewayPackageInfo),cancellationToken).ConfigureAwait(false);
            // An empty result is not an error here: the caller gets null from SingleOrDefault
            // below.
            if (results.IsEmpty())
            {
                logger.Warning("Failed to find the gateway package for update from any of the repositories.");
            }
  
            // SingleOrDefault allows at most one result; two or more make it throw
            // InvalidOperationException instead of picking one.
            return results.SingleOrDefault();
        }

        public async Task<IPackage> GetLatestCompatibleInstallerPackage(CancellationToken cancellationToken)
        {
            var results = await packages.FindLatestPackages(packageConstraints.GetDataGatewayInstallerConstraint(gatewayPackageInfo), cancellationToken).ConfigureAwait(false);
            // The exception reports InstallerPackageId, which comes from branding, not the fixed
            // gateway package id.
            return results.SingleOrDefault() ?? throw new DataGatewayPackageNotFoundException(gatewayPackageInfo.InstallerPackageId);
        }
    }
}
