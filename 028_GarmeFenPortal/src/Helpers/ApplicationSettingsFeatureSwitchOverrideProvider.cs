/*
 * Keeps feature switch overrides in one system setting as an ampersand-joined list of key=value
 * pairs and serves them from the shared cache. Reads go through Overrides, which parses the
 * setting on a cache miss. Writes build a new map and persist it through the settings store. Each
 * OnNext overload drops the cache entry, so the next read parses the setting again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Settings.New;
using Pelvazo.Caching;
using Pelvazo.Collections;
using Pelvazo.FeatureSwitching;
using Pelvazo.Text;

namespace GarmeFen.Portal.Helpers
{
	[SingleInstance(
		As = new[] { typeof(ApplicationSettingsFeatureSwitchOverrideProvider), typeof(ISettingsChangedObserver), typeof(IDatabaseConfiguredObserver), typeof(IAppDatabaseOnlineObserver) })]
	public class ApplicationSettingsFeatureSwitchOverrideProvider : IFeatureSwitchOverrideProvider, ISettingsChangedObserver, IDatabaseConfiguredObserver, IAppDatabaseOnlineObserver
	{
		readonly DebugOverrides _debugOverrides;
		readonly ISystemSettingsStore _settingsStore;
		readonly ICacheProvider _cache;
		const string CacheKey = "FeatureSwitchOverrides";

		public ApplicationSettingsFeatureSwitchOverrideProvider(DebugOverrides debugOverrides, ISystemSettingsStore settingsStore, ICacheProvider cache)
		{
			_debugOverrides = debugOverrides;
			_settingsStore = settingsStore;
			_cache = cache;
		}

		public void InitializeUserOverrides()
		{
		}

		public bool? GetOverride(string key)
		{
			return Overrides.Get(key);
		}

		public void Override(string key, bool value)
		{
			// Copies into a new case-insensitive dictionary so the cached instance is never
			// changed in place. The cached map keeps its old values until OnNext removes it.
			var newOverrides = new Dictionary<string, bool?>(Overrides.ToDictionary(), StringComparer.OrdinalIgnoreCase) { [key] = value };
			SaveOverrides(newOverrides);
		}

		public void ClearOverride(string key)
		{
			var newOverrides = new Dictionary<string, bool?>(Overrides.ToDictionary(), StringComparer.OrdinalIgnoreCase);
			// Saves only when the key exists, so clearing an absent key writes nothing.
			if (newOverrides.ContainsKey(key))
			{
				newOverrides.Remove(key);
				SaveOverrides(newOverrides);
			}
		}

		public void ResetOverrides()
		{
			SaveOverrides(Enumerable.Empty<KeyValuePair<string, bool?>>());
		}

		IReadOnlyDictionary<string, bool?> Overrides
		{
			get
			{
				// Any failure while reading or parsing returns an empty map that is not cached, so
				// the next read tries again.
				try
				{
					if (_cache.Shared[CacheKey] is Dictionary<string, bool?> cachedValue)
					{
						return cachedValue;
					}

					var overrides = GetOverrides();
					_cache.Shared.Insert(CacheKey, overrides, CachingSettingsStoreDependency.SettingsDependency);
					return overrides;
				}
				catch
				{
					return new Dictionary<string, bool?>();
				}
			}
		}

		Dictionary<string, bool?> GetOverrides()
		{
			// Example: "a=true&b=False&c=x" gives a→true, b→false, c→null, and empty segments are
			// skipped. A key repeated in any letter case, or a segment with no '=', throws, and
			// the Overrides getter turns that into an empty map.
			return (GetOverridesValue() ?? string.Empty).Split('&')
				.Select(s => s.NullIfEmpty()?.Split('='))
				.NotNull()
				.ToDictionary(pair => pair[0], pair => bool.TryParse(pair[1], out var parsedValue) ? parsedValue : (bool?)null, StringComparer.OrdinalIgnoreCase);
		}

		string GetOverridesValue()
		{
			return _debugOverrides.Value;
		}

		public void SaveOverrides(IEnumerable<KeyValuePair<string, bool?>> overrides)
		{
			// ReSharper disable once PossibleInvalidOperationException
			var value = overrides.Where(kv => kv.Value.HasValue).Select(kv => kv.Key + "=" + kv.Value.Value).Join("&").ToLowerInvariant();
			// Null values are dropped and the whole string is lower-cased, keys included, so {A:
			// True, b: null} is stored as "a=true". The case-insensitive parsing still finds A.
			_settingsStore.ChangeSettings(settingsWriter => settingsWriter.Set(_debugOverrides, value));
		}

		public void OnNext(System.Collections.Generic.IList<string> changedSettings)
		{
			// Only a change to the DebugOverrides setting invalidates the cache.
			if (changedSettings.Contains("DebugOverrides"))
			{
				OnNext();
			}
		}

		public void OnNext()
		{
			_cache.Shared.Remove(CacheKey);
		}

		public void OnNext(bool isOnline)
		{
			if (isOnline)
			{
				OnNext();
			}
		}
	}
}
