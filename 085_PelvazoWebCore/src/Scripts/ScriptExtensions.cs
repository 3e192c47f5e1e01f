/*
 * Helpers for lists of scripts: joining their contents into one text, and hashing an ordered set
 * of scripts from their individual hashes while logging what went into the hash.
 */
using Serilog;
using Pelvazo.Attributes;
using Pelvazo.JsonSerialization;
using Pelvazo.Logging;
using Pelvazo.Text;
using Pelvazo.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Web.Core.Scripts
{
  public static class ScriptExtensions
  {
    [Pure]
    public static string Combine(this IEnumerable<IScript> scripts) => scripts.Select(script => script.Content).Join(Environment.NewLine + ";" + Environment.NewLine);

    [Pure]
    public static string Hash(this IOrderedEnumerable<IScript> scripts)
    {
      var scriptIdentifications = scripts.Select(l => (l.Id, l.Hash())).ToList();
      // Per-script hashes are concatenated in order and MD5-hashed, so reordering or changing any
      // script changes the result. Duplicate ids only log a warning.
      var cacheDependencyHash = scriptIdentifications.Select(p => p.Item2).Join(string.Empty).MD5Hash();
      using (Log.Logger.ForScopeContext("Hashes", scriptIdentifications.PelvazoToCleanJson()).ForScopeContext("Hash", cacheDependencyHash).Scope())
      {
        if (scriptIdentifications.ContainsDuplicates(p => p.Id))
        {
          Log.Logger.Warning("Duplicate script ids found");
        }
        Log.Logger.Debug("Hashing scripts");

        return cacheDependencyHash;
      }
    }

    [Pure]
    public static string ContentHash(this IScript script) => script.Content.MD5Hash();
  }
}
