/*
 * Interactive OAuth settings: a required version, an optional Maybe disable condition, and flags
 * for multiple tokens and revocation.
 */
using System;

using Pelvazo.Collections;

namespace Pelvazo.DataSource.Api.Metadata.Serialization
{
  public class MInteractiveOAuthOptions
  {
    public Maybe<string> DisableOn { get; set; }
    public required Version Version { get; set; }
    public bool UsesMultipleTokens { get; set; }
    public bool SupportsTokenRevocation { get; set; }
  }
}
