/*
 * Supplies the issuer named in the WS-Federation metadata document at the configured address,
 * through a ConfigurationManager that is built lazily on first use. The manager is replaced with a
 * new, not-yet-built one at construction, whenever an authentication-settings-changed bus event
 * arrives, and when startup reports that persistence was upgraded. The next GetIssuer after a
 * reset therefore reads whatever address the configuration holds at that moment. If fetching the
 * metadata fails with InvalidOperationException, the failure is logged with the address and an
 * empty issuer is returned instead of an exception.
 */
using System;
using Microsoft.IdentityModel.Protocols;
using Microsoft.IdentityModel.Protocols.WsFederation;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Security;
using Pelvazo.ServiceBus.Api;
using System.Threading;

namespace GarmeFen.Portal.Owin.Authentication
{
	[SingleInstance(As = new[] { typeof(IAdfsIssuerProvider), typeof(IBusEventListener<IAuthenticationSettingsChanged>), typeof(IAppStartupStatusObserver) })]
	public class AdfsIssuerProvider : IAdfsIssuerProvider, IBusEventListener<IAuthenticationSettingsChanged>, IAppStartupStatusObserver
	{
		private readonly ILogger _log;
		private readonly ISecurityConfiguration _config;
		// Swapped as a whole on each reset rather than changed in place, so a caller holding the
		// old Lazy finishes against the old manager.
		private Lazy<ConfigurationManager<WsFederationConfiguration>> _configurationManager;

		public AdfsIssuerProvider(ISecurityConfiguration config, ILogger log)
		{
			_config = config;
			_log = log;
			ResetConfigurationManager();
		}

		public async Task<string> GetIssuer(CancellationToken cancellationToken)
		{
            try
			{
				// The first Value access runs the factory from ResetConfigurationManager, so the
				// configured address is read here and not when the reset happens.
				var result = await _configurationManager.Value.GetConfigurationAsync(cancellationToken).ConfigureAwait(false);
				return result.Issuer;
			}
			catch (InvalidOperationException exception)
			{
				_log
					.ForContext("ADFSMetadataAddress", _config.WSFederationAuthenticationProvider)
					.Warning(exception, "An error while attempting to fetch the ADFS metadata document");

				return string.Empty;
			}
		}

		public void Handle(IAuthenticationSettingsChanged busEvent)
		{
			ResetConfigurationManager();
		}

		public void OnNext(InitializationStatus status)
		{
			// Only the PersistenceUpgraded status resets; every other status is ignored.
			if (status == InitializationStatus.PersistenceUpgraded)
			{
				ResetConfigurationManager();
			}
		}

		[System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(_configurationManager))]
		private void ResetConfigurationManager()
		{
			_configurationManager = new Lazy<ConfigurationManager<WsFederationConfiguration>>(() =>
				new ConfigurationManager<WsFederationConfiguration>(_config.WSFederationAuthenticationProvider, new WsFederationConfigurationRetriever()));
		}
	}
}
