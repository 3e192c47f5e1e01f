/*
 * Refreshes the stored OAuth tokens of one data source when they are expired or near expiry.
 * Refresh loads the latest metadata for the source's package, asks the OAuth judge whether OAuth
 * applies given capabilities, settings, stored file and gateway use, and then reads every
 * referenced token set from the caching repository. Expired sets are refreshed in parallel through
 * the authenticator and written back with SetRefreshedTokens. Each refresh runs inside its own
 * Serilog log context, and a failure is logged per token without stopping the others.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using Autofac.AttributeExtensions;
using Serilog;
using Serilog.Context;
using Serilog.Core.Enrichers;
using Pelvazo.DataSource.Api.Metadata.Model;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.OAuthTokens;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.Resources;
using Pelvazo.Serialization;
using ObmeDor.Core.Source;
using Pelvazo.Primitives;
using Pelvazo.Threading;
using Pelvazo.Time;
using Pelvazo.Utilities;

namespace ObmeDor.UI.DataSource.OAuth
{
	[InstancePerDependency]
	public class RefreshDataSourceOAuthToken : IRefreshDataSourceOAuthToken
	{
		private readonly ILatestDataSourceMetadataProvider latestDataSourceMetadataProvider;
		private readonly IIsOAuthEnabledJudge isOAuthEnabledJudge;
		private readonly IDataSourceOAuthAuthenticator dataSourceOAuthAuthenticator;
		private readonly IClock clock;
		private readonly ICachingOAuthTokensRepository oAuthTokensRepository;
		private readonly ILogger logger;

		public RefreshDataSourceOAuthToken(ILatestDataSourceMetadataProvider latestDataSourceMetadataProvider, IIsOAuthEnabledJudge isOAuthEnabledJudge, IDataSourceOAuthAuthenticator dataSourceOAuthAuthenticator, IClock clock, ICachingOAuthTokensRepository oAuthTokensRepository, ILogger logger)
		{
			this.latestDataSourceMetadataProvider = latestDataSourceMetadataProvider;
			this.isOAuthEnabledJudge = isOAuthEnabledJudge;
			this.dataSourceOAuthAuthenticator = dataSourceOAuthAuthenticator;
			this.clock = clock;
			this.oAuthTokensRepository = oAuthTokensRepository;
			this.logger = logger;
		}

		public async Task Refresh(IDataSourceResource dataSource, CancellationToken cancellationToken)
		{
			var metadata = await latestDataSourceMetadataProvider.GetMetadataAsync(dataSource.Data.PackageId, cancellationToken).ConfigureAwait(false);

			var context = new OAuthTokenContext(
				dataSource,
				metadata);

			// The gateway argument is true when DataGatewayId has a value and false when it is
			// empty.
			var isOAuthEnabled = isOAuthEnabledJudge.OAuthEnabled(metadata.Capabilities, dataSource.Data.Settings, dataSource.StoredFile, dataSource.Data.DataGatewayId.Select(_ => true).Or(false));
			if (!isOAuthEnabled)
			{
				return;
			}

			// ToList reads each token set from the repository once, so the None check and the
			// expiry filter below do not read it again.
			var tokens = dataSource.Data.OAuthTokens
				.Select(t => new { Tokens = oAuthTokensRepository.GetOAuthTokens(t).Tokens, Id = t })
				.ToList();

			if (tokens.None())
			{
				return;
			}

			// Every expired set is refreshed concurrently and Refresh completes once all are done;
			// RefreshToken catches its own exceptions, so one failing token does not fault the
			// others.
			await Task.WhenAll(tokens
				.Where(token => IsTokenExpired(token.Tokens))
				.Select(async tokenToRefresh =>
				{
					await RefreshToken(context, tokenToRefresh.Tokens, tokenToRefresh.Id, cancellationToken);
				})).ConfigureAwait(false);
		}

		private bool IsTokenExpired(OAuthTokens tokens)
		{
			// A set counts as expired when either token qualifies; a token with no expiry value
			// never counts as expired.
			return RefreshTokenExpired(tokens) || AccessTokenExpired(tokens);
		}

		private bool RefreshTokenExpired(OAuthTokens tokens)
		{
			if (tokens.RefreshTokenExpiresInSeconds is not null)
			{
				// The refresh token is renewed at half its lifetime: received at 10:00 with 3600
				// seconds, it counts as expired only after 10:30.
				return tokens.ReceivedTime + TimeSpan.FromSeconds(tokens.RefreshTokenExpiresInSeconds.Value / 2.0) < clock.UtcNow;
			}
			return false;
		}

		private bool AccessTokenExpired(OAuthTokens tokens)
		{
			if (tokens.AccessTokenExpiresInSeconds.HasValue)
			{
				// The access token uses its full lifetime: received at 10:00 with 3600 seconds, it
				// counts as expired only after 11:00, and at exactly 11:00 it does not yet.
				return tokens.ReceivedTime + TimeSpan.FromSeconds(tokens.AccessTokenExpiresInSeconds.Value) < clock.UtcNow;
			}
			return false;
		}

		private async Task RefreshToken(OAuthTokenContext context, OAuthTokens tokens, OAuthTokenId id, CancellationToken cancellationToken)
		{
			var tokenName = oAuthTokensRepository.GetTokenName(id);
			using (AddLoggingContext(tokenName, tokens, context.Resource.Name.DefaultCultureValue))
			{
				try
				{
					// The stored refresh token is handed to the authenticator together with the
					// data source and metadata context.
					var refreshedTokens = await dataSourceOAuthAuthenticator.Refresh(
						context,
						tokens.RefreshToken,
						cancellationToken).ConfigureAwait(false);

					// Reached only when the authenticator returns, so this code writes nothing
					// back for a failed refresh.
					oAuthTokensRepository.SetRefreshedTokens(id, refreshedTokens);
				}
				catch (Exception exception)
				{
					// Don't fail if we can't refresh a token, just record the failure
					logger.Warning(exception, "Failed to background refresh OAuth token {TokenName} for data source {DataSource}", tokenName, context.Resource.Name.DefaultCultureValue);
				}

			}
		}

		/// <summary>
		/// Each attempt gets a new random RefreshId so its log entries can be grouped; the pushed
		/// properties are removed when the returned handle is disposed at the end of the using
		/// block.
		/// </summary>
		private static IDisposable AddLoggingContext(string tokenName, GarmeFen.Core.OAuthTokens.OAuthTokens tokens, string dataSourceName)
		{
			return LogContext.Push(
				new PropertyEnricher("TokenName", tokenName),
				new PropertyEnricher("RefreshId", Guid.NewGuid()),
				new PropertyEnricher("ReceivedTime", tokens.ReceivedTime),
				new PropertyEnricher("AccessTokenExpiresInSeconds", tokens.AccessTokenExpiresInSeconds),
				new PropertyEnricher("RefreshTokenExpiresInSeconds", tokens.RefreshTokenExpiresInSeconds),
				new PropertyEnricher("DataSourceName", dataSourceName)
				);
		}
	}
}
