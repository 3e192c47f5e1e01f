/*
 * Computes the current model server schema version once, as the maximum of all public static
 * Version fields of MicrosoftModelServerResourceVersion found by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ObmeDor.UI.Resources.TypeInfo
{
	public static class MicrosoftModelServerResourceVersions
	{
		public static Version LatestVersion { get; } = GetVersions().Max();

		private static IEnumerable<Version> GetVersions() =>
			typeof(MicrosoftModelServerResourceVersion)
				.GetFields(BindingFlags.Static | BindingFlags.Public)
				.Select(field => (Version) field.GetValue(null));
	}
}
