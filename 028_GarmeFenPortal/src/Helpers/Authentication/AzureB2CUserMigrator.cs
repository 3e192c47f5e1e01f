/*
 * Moves portal profiles whose claims identity came from another issuer onto matching Azure AD B2C
 * accounts, and emails each migrated user. MigrateAll runs only when the cloud setting is on. It
 * loads all profiles and asks Microsoft Graph for B2C users whose identities carry the profile's
 * email under the configured tenant. It keeps only users whose OriginalObjectId extension
 * attribute equals the profile's ObjectId, then hands each pair to the user migrator and sends a
 * notice. The configured tenant serves both as the Graph tenant and as the issuer given to
 * migrated users.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Graph;
using Microsoft.Graph.Models;
using Newtonsoft.Json.Linq;
using Serilog;
using Serilog.Events;
using Pelvazo.Async;
using GarmeFen.Core;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using Pelvazo.Logging;
using Pelvazo.Text;
using Pelvazo.Web.Core.Api;
using User = Microsoft.Graph.Models.User;

namespace GarmeFen.Portal.Helpers.Authentication
{
	public class AzureB2CUserMigrator : IAzureB2CUserMigrator
	{
		/// <summary>
		/// Matches keys shaped extension_&lt;app id&gt;_OriginalObjectId, so the lookup works
		/// whatever application id prefixes the attribute.
		/// </summary>
		private static readonly Regex OriginalObjectIdRegex =
			new("^extension_[0-9a-zA-Z]+_OriginalObjectId$", RegexOptions.Compiled);

		private IIsInCloudSetting _isInCloudSetting;
		private ISecurityConfiguration _config;
		private IMicrosoftGraphApiDirectoryAccessFactory _graphApiDirectoryAccessFactory;
		private IProfileService _profileService;
		private ILogger _logger;
		private IUserMigrator _userMigrator;
		private IEmailDistributor _emailDistributor;
		private IAbsoluteUrlResolver _urlResolver;
		private ExternalUrl _externalUrl;
		private PublicationRuleFromAddress _fromAddress;

		public AzureB2CUserMigrator(
			IIsInCloudSetting isInCloudSetting,
			ISecurityConfiguration config,
			IMicrosoftGraphApiDirectoryAccessFactory graphApiDirectoryAccessFactory,
			IProfileService profileService,
			ILogger logger,
			IUserMigrator userMigrator,
			IEmailDistributor emailDistributor,
			IAbsoluteUrlResolver urlResolver,
			PublicationRuleFromAddress fromAddress,
			ExternalUrl externalUrl)
		{
			_isInCloudSetting = isInCloudSetting;
			_config = config;
			_graphApiDirectoryAccessFactory = graphApiDirectoryAccessFactory;
			_profileService = profileService;
			_logger = logger;
			_userMigrator = userMigrator;
			_emailDistributor = emailDistributor;
			_urlResolver = urlResolver;
			_fromAddress = fromAddress;
			_externalUrl = externalUrl;
		}

		public async Task MigrateAll(CancellationToken cancellationToken)
		{
			// Outside the cloud nothing is migrated and nothing is logged.
			if (!_isInCloudSetting.Value)
			{
				return;
			}

			_logger.Information("Starting migrating B2C users");

			// Profiles qualify only with a ClaimsId, a non-empty email and an issuer other than
			// the tenant, so profiles already on this issuer are skipped. Each profile's Graph
			// lookup is awaited inside SelectAsync, and the pairs are then flattened, so one
			// profile can yield several B2C users.
			var usersToMigrate = (await
				_profileService.AllUserProfiles()
					.Where(p => p.User?.Id is ClaimsId claimsId &&
					   p.User.Email.IsNotEmpty() &&
					   claimsId.OriginalIssuer != Issuer)
					.SelectAsync(async (profile, ct) => (profile, await FindMatchingUsers(profile.User.Email, ct).ConfigureAwait(false)))
					.ToListAsync(cancellationToken)
					.ConfigureAwait(false))
					.SelectMany(info => GetAllMatchingUsersForProfile(info.Item1, info.Item2))
					.ToList();

			// Cancellation is honoured only up to here; migration then runs with
			// CancellationToken.None, so a cancel cannot stop it partway.
			cancellationToken.ThrowIfCancellationRequested();
			var migratedUsers = await MigrateAndNotifyUsers(usersToMigrate, CancellationToken.None).ConfigureAwait(false);

			_logger.Information("Finished migrating B2C users, {MigratedUsers} users migrated", migratedUsers);
		}

		private async Task<IReadOnlyList<User>> FindMatchingUsers(
			string userEmail,
			CancellationToken cancellationToken) =>
			(await Graph.Query<User>((client, ct) => GetB2CUserWithMatchingLoginId(client, userEmail, ct), cancellationToken).ConfigureAwait(false)).ToList();

		private async Task<IEnumerable<User>> GetB2CUserWithMatchingLoginId(
			GraphServiceClient graphServiceClient,
			string loginId,
			CancellationToken cancellationToken)
			=> (await graphServiceClient.Users.GetAsync(configuration =>
				{
					// Single quotes are doubled to escape them inside the OData string literal,
					// e.g. O'Neil becomes O''Neil; a null email yields an empty literal.
					configuration.QueryParameters.Filter = $"identities/any(c:c/issuerAssignedId eq '{loginId?.Replace("'", "''")}' and c/issuer eq '{_config.OpenIdConnectTenant}')";
				}, cancellationToken)
				.ConfigureAwait(false)).Value;

		/// <summary>
		/// Lazily yields a (profile, user) pair for each candidate whose original object id equals
		/// the profile's ObjectId; candidates with the same email but another or no id are logged
		/// and dropped. Because of yield, the logging scope opens only when MigrateAll's SelectMany
		/// and ToList enumerate the result.
		/// </summary>
		private IEnumerable<(IProfile, User)> GetAllMatchingUsersForProfile(IProfile profile, IReadOnlyList<User> possibleMatches)
		{
			var claimsId = (ClaimsId)profile.User.Id;
			using (_logger.Scope(LogEventLevel.Information, "Searching profile {UserDisplayId}", profile.User.DisplayId))
			{
				foreach (var possibleMatchingUser in possibleMatches)
				{
					if (TryGetOriginalObjectId(possibleMatchingUser, out var originalObjectId) && originalObjectId == claimsId.ObjectId)
					{
						_logger.Information("Found matching user with matching original ObjectId");
						yield return (profile, possibleMatchingUser);
					}
					else
					{
						_logger.Information("Found user with matching email but no matching original ObjectId, skip the user");
					}
				}

				if (possibleMatches.None())
				{
					_logger.Information("Found no matching users, skip migrating");
				}
			}
		}

		private static bool TryGetOriginalObjectId(
			User possibleMatchingUser,
			out string originalObjectId)
		{
			// Takes the first additional data entry whose key matches the pattern and converts its
			// value to text; null AdditionalData counts as empty, which gives null and false.
			originalObjectId =
				possibleMatchingUser.AdditionalData.EmptyIfNull()
					.Where(p => OriginalObjectIdRegex.IsMatch(p.Key))
					.Select(p => p.Value.ToString())
					.FirstOrDefault();

			return originalObjectId.IsNotEmpty();
		}

		private async Task<int> MigrateAndNotifyUsers(
			IEnumerable<(IProfile, User)> usersToMigrate,
			CancellationToken cancellationToken)
		{
			var migratedUsers = 0;
			// The system user context stays open across all concurrent migrations and is disposed
			// only after every one has finished.
			using (new SystemUserContext())
			{
				// All pairs start at once and are awaited together. The counter uses Interlocked
				// because the tasks may run in parallel, and it counts only pairs whose migrate
				// and email steps completed. A throw in any task makes WhenAll fail once all tasks
				// end, so no count is returned.
				await Task
					.WhenAll(
						usersToMigrate.Select(async info =>
						{
							var (profile, b2cUser) = info;
							using (_logger.Scope(LogEventLevel.Information, "Migrating profile {UserDisplayId}", profile.User.DisplayId))
							{
								using (_logger.WithTiming(l => l.Information("Finished migrating profile")))
								{
									// The B2C user is converted with the tenant as issuer before
									// the migrator receives it.
									var newUser = AzureAdB2CDirectoryAccess.ToPelvazoUser(b2cUser, Issuer);
									_userMigrator.MigrateUser(profile, newUser, _logger);
									await SendLoginSystemUpdateEmail(profile.User.Email, cancellationToken).ConfigureAwait(false);
									Interlocked.Increment(ref migratedUsers);
								}
							}
						})).ConfigureAwait(false);
			}

			return migratedUsers;
		}

		private async Task SendLoginSystemUpdateEmail(
			string userEmail,
			CancellationToken cancellationToken)
		{
			// The template gets the link of the User controller's ResetPassword action and the
			// external application URL.
			var properties = new JObject
			{
				new JProperty("resetPasswordUrl", _urlResolver.Action("ResetPassword", "User")),
				new JProperty("applicationUrl", _externalUrl.ToString())
			};

			var emailInfo = new TemplateBasedEmailInfo((string)_fromAddress, userEmail, "LoginSystemUpdate", properties);

			// DistributeSafe reports failure as false, which is only logged with the recipient
			// attached, so one failed email neither throws nor stops the migrated count.
			if (!await _emailDistributor.DistributeSafe(emailInfo, cancellationToken).ConfigureAwait(false))
			{
				_logger.ForContext("Email", userEmail)
					.Error(
						"Failed to send invite user email [{templateCode}]",
						emailInfo.TemplateCode);
			}
		}
		/// <summary>
		/// Each read builds a new directory access from configuration, pointed at the Graph beta
		/// endpoint.
		/// </summary>
		private IMicrosoftGraphApiDirectoryAccess Graph =>
			_graphApiDirectoryAccessFactory.Create(
				_config.OpenIdConnectTenant,
				_config.GraphApiAppId,
				_config.GraphApiAppKey,
				"https://graph.microsoft.com/beta");

		private string Issuer => _config.OpenIdConnectTenant;
	}
}
