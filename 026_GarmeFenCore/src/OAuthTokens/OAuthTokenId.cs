/*
 * Gives an OAuth token's Guid identifier its own type, built on TypedGuid.
 */
using System;
using Pelvazo.Primitives;

namespace GarmeFen.Core.OAuthTokens;

public class OAuthTokenId : TypedGuid
{
  public OAuthTokenId(Guid value) : base(value) { }
}
