/*
 * Lists the OAuth token ids that an organization references.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.OAuthTokens;

[RegisterAllImplementations]
public interface IOAuthReferenceProvider
{
    IEnumerable<OAuthTokenId> GetReferences(Organization organization);
}
