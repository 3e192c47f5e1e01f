/*
 * Builds directory-access objects over a Graph service client and chooses how it authenticates: a
 * client-secret credential for the app's own identity, or a bearer-token provider that asks the
 * caller's delegate for a token.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Azure.Identity;
using Microsoft.Graph;
using Microsoft.Kiota.Abstractions.Authentication;

namespace GarmeFen.Core.Security
{
	/// <summary>
	/// Makes Graph service clients: with the app's client secret (client credentials, the app
	/// acting as itself) or with a token the caller supplies.
	/// </summary>
	[SingleInstance(As = new[] { typeof(IMicrosoftGraphApiDirectoryAccessFactory) })]
	public class MicrosoftGraphApiDirectoryAccessFactory : IMicrosoftGraphApiDirectoryAccessFactory
	{
		// The .default scope asks for whatever application permissions the app registration has
		// been granted.
		private static readonly string[] DefaultScopes = { "https://graph.microsoft.com/.default" };

		// When baseUrl is given, it replaces the Graph endpoint that the client sends requests to.
		public IMicrosoftGraphApiDirectoryAccess Create(string tenantId, string clientId, string clientSecret, string baseUrl = null) =>
			new MicrosoftGraphApiDirectoryAccess(new GraphServiceClient(new ClientSecretCredential(tenantId, clientId, clientSecret), DefaultScopes, baseUrl));

		public IMicrosoftGraphApiDirectoryAccess Create(string tenantId, Func<CancellationToken, Task<string>> tokenProvider) =>
			new MicrosoftGraphApiDirectoryAccess(new GraphServiceClient(new BaseBearerTokenAuthenticationProvider(new CallerTokenProvider(tokenProvider))));

		private class CallerTokenProvider : IAccessTokenProvider
		{
			private readonly Func<CancellationToken, Task<string>> tokenProvider;

			public CallerTokenProvider(Func<CancellationToken, Task<string>> tokenProvider)
			{
				this.tokenProvider = tokenProvider;
			}

			public AllowedHostsValidator AllowedHostsValidator { get; } = new AllowedHostsValidator();

			/// <summary>
			/// The delegate is called for every request the client authenticates; no token is
			/// cached here, so any caching belongs to the delegate.
			/// </summary>
			public Task<string> GetAuthorizationTokenAsync(Uri uri, Dictionary<string, object> additionalAuthenticationContext = null, CancellationToken cancellationToken = default) =>
				tokenProvider(cancellationToken);
		}
	}
}
