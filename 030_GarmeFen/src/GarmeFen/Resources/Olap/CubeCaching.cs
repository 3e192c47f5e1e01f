/*
 * Caches values per OLAP cube and per cube database, and clears them when the server reports that
 * the cube was processed or the database schema changed. Inserts prefix the caller's key with the
 * connection's comparison string and attach a dependency on cube processing (or schema update),
 * optionally OR-ed with extra dependencies. Each read first fetches the server's last update time
 * and compares it with the time stored under a separate bookkeeping key. When the two differ, the
 * dependency key is removed and the new time is stored. If the time can't be fetched because of an
 * OlapException, the check is skipped and whatever is cached is returned. The file also holds a
 * custom formatter that renders numbers as doubles and nulls as the fourth format section.
 */
using System;
using System.Linq;
using Serilog;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Caching;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Text;
using CacheDependencies = Pelvazo.Caching.CacheDependencies;

namespace GarmeFen.Resources.Olap
{
	public static class CubeCaching
	{
		/// <summary>
		/// Uses the default expiry (ExtendTime) and a zero timeout.
		/// </summary>
		public static void InsertCubeItem(this ICacheManager cacheManager, ICubeConnectionInfo cubeConnectionInfo, string cacheKey, object value, params PelvazoCacheDependency[] extraDependencies)
		{
			InsertCubeItem(cacheManager, cubeConnectionInfo, cacheKey, value, Timeout, extraDependencies);
		}

		/// <summary>
		/// Lets callers choose the timeout while keeping the default expire type.
		/// </summary>
		public static void InsertCubeItem(this ICacheManager cacheManager, ICubeConnectionInfo cubeConnectionInfo, string cacheKey, object value, System.TimeSpan timeout, params PelvazoCacheDependency[] extraDependencies)
		{
			InsertCubeItem(cacheManager, cubeConnectionInfo, cacheKey, value, CacheExpireType, timeout, extraDependencies);
		}

		/// <summary>
		/// The entry depends on the cube-processed dependency OR any extra dependencies, so any one
		/// of them firing drops it.
		/// </summary>
		public static void InsertCubeItem(this ICacheManager cacheManager, ICubeConnectionInfo cubeConnectionInfo, string cacheKey, object value, CacheExpireType expireType, System.TimeSpan timeout, params PelvazoCacheDependency[] extraDependencies)
		{
			cacheManager.Insert(GenerateCubeCacheKey(cubeConnectionInfo, cacheKey), value, CacheDependencies.CubeProcessed(cubeConnectionInfo).Or(extraDependencies), expireType, timeout);
		}

		/// <summary>
		/// Reads must go through this method rather than the cache indexer, because only this path
		/// runs the processed-time check.
		/// </summary>
		public static object GetCubeItem(this ICacheManager cacheManager, ICubeConnectionInfo cubeConnectionInfo, string cacheKey)
		{
			// Must run before the lookup so that an entry made stale by reprocessing is dropped
			// before it can be returned.
			InvalidateCubeCacheIfRequired(cacheManager, cubeConnectionInfo);
			return GetCubeItemInner(cacheManager, cubeConnectionInfo, cacheKey);
		}

		static object GetCubeItemInner(ICacheManager cacheManager, ICubeConnectionInfo cubeConnectionInfo, string cacheKey)
		{
			return cacheManager[GenerateCubeCacheKey(cubeConnectionInfo, cacheKey)];
		}

		public static void RemoveCubeItem(this ICacheManager cacheManager, ICubeConnectionInfo cubeConnectionInfo, string cacheKey)
		{
			cacheManager.Remove(GenerateCubeCacheKey(cubeConnectionInfo, cacheKey));
		}
		
		// Only exceptional memory shortages will cause data to be removed from the cache.
		static CacheExpireType CacheExpireType { get { return CacheExpireType.ExtendTime; } }
		
		// A timeout of zero allows the cache to hang onto items as long as it wants to, but still automatically
		// respect shrinking rules when memory is low.
		static System.TimeSpan Timeout { get { return System.TimeSpan.Zero; } }

		/// <summary>
		/// Database-level counterpart of InsertCubeItem. The entry is tied to the database
		/// schema-updated dependency instead of cube processing and always uses the default expiry
		/// and timeout.
		/// </summary>
		public static void InsertDatabaseItem(this ICacheManager cacheManager, IDatabaseConnectionInfo databaseConnectionInfo, string cacheKey, object value, params PelvazoCacheDependency[] extraDependencies)
		{
			cacheManager.Insert(GenerateDatabaseCacheKey(databaseConnectionInfo, cacheKey), value, CacheDependencies.CubeDatabaseSchemaUpdated(databaseConnectionInfo).Or(extraDependencies), CacheExpireType, Timeout);
		}

		/// <summary>
		/// Runs the schema-update check before the lookup, in the same order GetCubeItem uses.
		/// </summary>
		public static object GetDatabaseItem(this ICacheManager cacheManager, IDatabaseConnectionInfo databaseConnectionInfo, string cacheKey)
		{
			InvalidateDatabaseCacheIfRequired(cacheManager, databaseConnectionInfo);
			return GetDatabaseItemInner(cacheManager, databaseConnectionInfo, cacheKey);
		}

		// ReSharper disable once UnusedParameter.Local
		static object GetDatabaseItemInner(ICacheManager cacheManager, IDatabaseConnectionInfo databaseConnectionInfo, string cacheKey)
		{
			return cacheManager[GenerateDatabaseCacheKey(databaseConnectionInfo, cacheKey)];
		}

		/// <summary>
		/// Keys are scoped by QueryComparisonString, so the same caller key on two connections maps
		/// to two entries.
		/// </summary>
		static string GenerateCubeCacheKey(ICubeConnectionInfo cubeConnectionInfo, string cacheKey)
		{
			// The "_C:" marker here and "_D:" in the database key keep cube and database entries
			// apart even when their comparison strings and caller keys match.
			return CacheDependencies.CubeKey + "_C:" + cubeConnectionInfo.QueryComparisonString + "_" + cacheKey;
		}

		static string GenerateDatabaseCacheKey(IDatabaseConnectionInfo databaseConnectionInfo, string cacheKey)
		{
			return CacheDependencies.CubeKey + "_D:" + databaseConnectionInfo.DatabaseComparisonString + "_" + cacheKey;
		}

		static void InvalidateCubeCacheIfRequired(this ICacheManager cache, ICubeConnectionInfo cubeConnectionInfo)
		{
			// The bookkeeping key includes the cube name, but the dependency key removed below is
			// built only from server and database.
			var lastValueKey = "CubeCaching_LastCubeProcessedTime_S:" + cubeConnectionInfo.Server + ";D:" + cubeConnectionInfo.DatabaseName + ";C:" + cubeConnectionInfo.CubeName;
			// A missing entry unboxes to null. It therefore never equals a fetched time, so the
			// first read for a cube always removes the dependency key and records the time.
			var lastCubeProcessFromCache = (System.DateTime?)cache[lastValueKey];
			
			// Do runs only when the fetch succeeded. When FetchCubeTimeSafe returns None, nothing
			// is removed or recorded.
			FetchCubeTimeSafe(() => StaticThrottledCubeUpdateTimes.Instance.CubeUpdatedTime(cubeConnectionInfo))
				.Do(lastCubeProcess =>
				{
					// Lifted DateTime? comparison: it is equal only when a time was stored and
					// matches the fetched one exactly.
					if (lastCubeProcessFromCache == lastCubeProcess)
						return;

					var cacheKey = CacheDependencies.CubeProcessedKey(cubeConnectionInfo.Server, cubeConnectionInfo.DatabaseName);
					Log.Debug("Invalidating cube cache for cube {CacheKey}", cacheKey);
					// The log message describes this removal of the processed key for the server
					// and database as invalidating the cube cache.
					cache.Remove(cacheKey);
					// The new time is stored with the same CubeProcessed dependency, so it is
					// dropped along with the other cube entries the next time they are
					// invalidated.
					cache.Insert(lastValueKey, lastCubeProcess, CacheDependencies.CubeProcessed(cubeConnectionInfo), CacheExpireType, Timeout);
				});
		}

		/// <summary>
		/// Same check as InvalidateCubeCacheIfRequired, but it uses the database schema-update time
		/// and keys that carry no cube name.
		/// </summary>
		static void InvalidateDatabaseCacheIfRequired(this ICacheManager cache, IDatabaseConnectionInfo databaseConnectionInfo)
		{
			var lastValueKey = "CubeCaching_LastDatabaseSchemaUpdated_S:" + databaseConnectionInfo.Server + ";D:" + databaseConnectionInfo.DatabaseName;
			var lastDatabaseUpdateFromCache = (System.DateTime?) cache[lastValueKey];
			
			FetchCubeTimeSafe(() => StaticThrottledCubeUpdateTimes.Instance.DatabaseUpdatedTime(databaseConnectionInfo))
				.Do(lastDatabaseUpdate =>
				{
					if (lastDatabaseUpdateFromCache == lastDatabaseUpdate)
						return;

					var cacheKey = CacheDependencies.CubeDatabaseSchemaUpdatedKey(databaseConnectionInfo.Server, databaseConnectionInfo.DatabaseName);
					Log.Debug("Invalidating cube cache for database {CacheKey}", cacheKey);
					cache.Remove(cacheKey);
					cache.Insert(lastValueKey, lastDatabaseUpdate, CacheDependencies.CubeDatabaseSchemaUpdated(databaseConnectionInfo), CacheExpireType, Timeout);
				});
		}

		/// <summary>
		/// Catches only Pelvazo.Query.OlapException, so any other exception from fetchTime still
		/// reaches the caller of GetCubeItem or GetDatabaseItem. A successful DateTime becomes a
		/// Maybe through the return conversion.
		/// </summary>
		static Maybe<System.DateTime> FetchCubeTimeSafe(System.Func<System.DateTime> fetchTime)
		{
			try
			{
				return fetchTime();
			}
			catch (Pelvazo.Query.OlapException)
			{
				return Maybe.None<System.DateTime>();
			}
		}
	}

	/// <summary>
	/// Formatter that string.Format uses when this provider is passed in. GetFormat returns the
	/// instance only for ICustomFormatter requests.
	/// </summary>
	public class NullFormatProvider : IFormatProvider, ICustomFormatter
	{
		private NullFormatProvider() { }

		static NullFormatProvider _nullFormatProviderSingleton;
		/// <summary>
		/// Created on first access and reused after that.
		/// </summary>
		public static NullFormatProvider Instance => _nullFormatProviderSingleton ?? (_nullFormatProviderSingleton = new NullFormatProvider());

		// ReSharper disable once AssignNullToNotNullAttribute
		public object GetFormat(System.Type formatType) => formatType == typeof(ICustomFormatter) ? this : null;

		/// <summary>
		/// The format string is treated as semicolon-separated sections, and the fourth section
		/// supplies the text for null values.
		/// </summary>
		public string Format(string format, object arg, IFormatProvider formatProvider)
		{
			format = format ?? string.Empty;
			// A null format becomes empty, so Split yields a single empty part and null values
			// render as an empty string.
			var parts = format.Split(';');
			
			if (arg == null)
			{
				// Example: with format "#,0;-#,0;0;n/a", a null arg returns "n/a". With "#,0" it
				// returns an empty string.
				return parts.Length >= 4 ? parts[3] : string.Empty;
			}

			// Boxed numeric values are converted to double; anything else becomes NaN.
			var argDouble = arg is double || arg is float || arg is decimal || arg is int || arg is long || arg is short
				|| arg is byte || arg is sbyte || arg is uint || arg is ulong || arg is ushort
				? Convert.ToDouble(arg)
				: double.NaN;

			// The whole format is placed inside a composite placeholder. Example: 1234 with "#,0"
			// becomes "{0:#,0}", then "1,234" in a culture that groups with commas. A NaN from a
			// non-numeric arg renders as the culture's NaN symbol.
			return string.Format(provider: GarmeFen.Core.Cultures.CurrentCultures.Formatting, format: "{0:"+format+"}", argDouble);
		}
	}
}
