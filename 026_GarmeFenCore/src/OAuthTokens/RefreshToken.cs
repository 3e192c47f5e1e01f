/*
 * Defines a typed string wrapper for OAuth refresh tokens and two exceptions whose messages embed
 * the token ID: one for tokens not yet authenticated, one for tokens missing from the store.
 */
using Newtonsoft.Json;
using System;
using Pelvazo.Primitives;

namespace GarmeFen.Core.OAuthTokens
{
	public class RefreshToken : TypedString
	{
		public RefreshToken(string value) : base(value)
		{
		}
	}

	/// <summary>
	/// Tokens not authenticated
	/// </summary>
	public class TokensNotAuthenticatedException : Exception
	{
		public TokensNotAuthenticatedException(Guid tokenId): base($"OAuth tokens not yet authenticated for ID ({tokenId})")
		{
		}
	}

	public class StoredTokensNotFoundException : Exception
	{
		public StoredTokensNotFoundException(Guid tokenId) : base($"OAuth tokens not found in store for ID ({tokenId})")
		{
		}
	}
}
