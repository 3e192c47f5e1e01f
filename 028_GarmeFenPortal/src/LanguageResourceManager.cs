/*
 * Resolves resource strings from language translations before falling back to the compiled resx
 * data. A lookup named "X" under base name "B" searches translations for the key "B_X" and the
 * resx for "X". When the UnsupportedContentCultures switch is enabled, it tries the requested
 * culture, then the nearest supported culture, then English. Otherwise it tries the requested
 * culture unless its name is exactly "en", then English. Only when every step finds nothing does
 * it use the base ResourceManager with the requested culture.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Settings;
using Pelvazo.Collections;
using Pelvazo.Localization;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal
{
	public class LanguageResourceManager : System.Resources.ResourceManager, IResourceManager
	{
		private const string EnglishCultureName = "en";

		private readonly CultureInfo _englishCulture = CultureInfo.GetCultureInfo(EnglishCultureName);

		public LanguageResourceManager(string baseName, Assembly assembly)
			: base(baseName, assembly)
		{
		}

		public LanguageResourceManager(System.Type resourceType)
			: base(resourceType)
		{
		}

		private static ILanguageProvider LanguageProvider
		{
			get { return StaticLanguageProvider.Instance; }
		}

		public override string GetString(string name)
		{
			// The cast throws if the resx fallback yields a non-string object for this name.
			return (string)this.GetObject(name);
		}

		public override string GetString(string name, CultureInfo culture)
		{
			return (string)this.GetObject(name, culture);
		}

		public override object GetObject(string name)
		{
			// With no culture given, the content culture chosen for this key is used.
			return GetObject(name, Core.Cultures.CurrentCultures.GetContentCultureForKey(name));
		}

		public override object GetObject(string name, CultureInfo culture)
		{
			// A null or invariant culture is replaced by the key's content culture, so every later
			// step works on a concrete culture.
			if (culture == null || culture.Equals(CultureInfo.InvariantCulture))
			{
				culture = Core.Cultures.CurrentCultures.GetContentCultureForKey(name);
			}

			var resourceKey = new ResourceKey(BaseName, name);

			if (WebCoreSwitch.UnsupportedContentCultures.Enabled)
			{
				return CultureAndFallbacks(culture).Select(c => GetTranslatedValue(resourceKey, c))
					.NotDefaultOrEmpty()
					.FirstOrDefault()
					?? base.GetObject(resourceKey.ResxKey, culture);
			}
			else
			{
				// The check compares Name exactly. For "en-US", the en-US translation is tried
				// first, then "en", then the resx. For "en", the first lookup is skipped to avoid
				// querying English twice.
				return
					(culture.Name != EnglishCultureName ? GetTranslatedValue(resourceKey, culture) : null)
					?? GetTranslatedValue(resourceKey, _englishCulture) ?? base.GetObject(resourceKey.ResxKey, culture);
			}
		}

		private IEnumerable<CultureInfo> CultureAndFallbacks(CultureInfo culture)
		{
			IEnumerable<CultureInfo> cultures()
			{
				yield return culture;
				yield return ApplicationCultures.Static.FindNearestSupportedCulture(culture);
				yield return _englishCulture;
			}

			// Distinct keeps one lookup per culture. For example, if "en" is requested and the
			// nearest supported culture is also "en", English is queried only once.
			return cultures().NotDefaultOrEmpty().Distinct();
		}

		private static string GetTranslatedValue(ResourceKey resourceKey, CultureInfo culture)
		{
			Language language = LanguageProvider.GetLanguage(culture.Name);
			// Keys are scanned linearly by name. A missing language or key yields null, which lets
			// the caller fall through to the next culture.
			LanguageKey resource = language?.ResourceTextXml.Keys.FirstOrDefault(k => k.Name == resourceKey.LanguageKeyName);
			return resource?.TranslatedValue;
		}

		private class ResourceKey
		{
			public ResourceKey(string baseName, string name)
			{
				this.ResxKey = name;
				// For example, base name "A.B" and name "Label_Next" give the language key
				// "A.B_Label_Next", while the resx key stays "Label_Next".
				this.LanguageKeyName = baseName + "_" + name;
			}

			public string ResxKey { get; }

			public string LanguageKeyName { get; }
		}
	}
}
