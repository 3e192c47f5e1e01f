/*
 * Supplies the MYOB OAuth app (id and secret), worked out once and then cached for every later
 * call. Locally configured id and secret values win. When either one is empty, the app is
 * requested from the API service for the tenant. Both values are then written back to system
 * settings, with the secret wrapped in an EncryptedString built from the key provider.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Microsoft.IdentityModel.Tokens;
using GarmeFen.Core.ApiService;
using GarmeFen.Core.Settings.New;
using Pelvazo.Cryptography;
using Pelvazo.SystemInfo;
using GalveDor.Core;
using Pelvazo.Text;

namespace ObmeDor.UI.DataSource;

[SingleInstance]
public class MyoboAuthAppProvider
{
	private readonly IApiServiceClient apiServiceClient;
	private readonly TenantName tenantName;
	private readonly Serilog.ILogger logger;
	private readonly ISystemSettingsStore systemSettingsStore;
	private readonly MYOBAppId myobAppId;
	private readonly MYOBAppSecret myobAppSecret;
	private readonly IKeyProvider keyProvider;
	/// <summary>
	/// Cached result. A fetch that fails or returns null throws before the assignment, so this
	/// stays null and the next call tries again.
	/// </summary>
	private MyobApp _app;

	public MyoboAuthAppProvider(IApiServiceClient apiServiceClient,
								TenantName tenantName,
								ISystemInformation systemInformation,
								Serilog.ILogger logger,
								ISystemSettingsStore systemSettingsStore,
								MYOBAppId myobAppId,
								MYOBAppSecret myobAppSecret,
								IKeyProvider keyProvider)
	{
		this.apiServiceClient = apiServiceClient;
		this.tenantName = tenantName;
		this.logger = logger;
		this.systemSettingsStore = systemSettingsStore;
		this.myobAppId = myobAppId;
		this.myobAppSecret = myobAppSecret;
		this.keyProvider = keyProvider;
	}

	public async Task<MyobApp> AllocatedApp(CancellationToken cancellationToken)
	{
		if (_app != null)
		{
			return _app;
		}

		// Both values must be non-empty. For example, an id with an empty secret is ignored, and a
		// freshly fetched pair is saved over both.
		if (!myobAppId.Value.IsNullOrEmpty() && !myobAppSecret.Value.Value.IsNullOrEmpty())
		{
			_app = new MyobApp { Id = myobAppId.Value, Secret = myobAppSecret.Value.Value };
		}
		else
		{
			_app = await GetApiServiceApp(cancellationToken) ?? throw new FailedToFetchMyobApp();
			systemSettingsStore.ChangeSettings(w =>
											   {
												   myobAppId.WriteTo(w, _app.Id);
												   myobAppSecret.WriteTo(w, new EncryptedString(keyProvider, _app.Secret));
											   });
		}

		// Only the app id is logged, never the secret.
		logger.Debug("Using MYOB OAuth app {AppID}", _app.Id);
		return _app;
	}

	private Task<MyobApp> GetApiServiceApp(CancellationToken cancellationToken)
	{
		// Without a tenant name there is nothing to ask the API service for, so this throws
		// instead of returning a task.
		if (!tenantName.Value.IsNullOrEmpty())
		{
			return apiServiceClient.AllocatedMyobApp(tenantName, cancellationToken);
		}

		throw new MissingTenantNameException();
	}
}
