/*
 * Wraps another AMO data manager and keeps selected metadata lookups in a shared cache, forwarding
 * every other call straight to the inner manager. Cached lookups go through
 * FetchFromDatabaseCache, keyed by the database connection, or FetchFromCubeCache, keyed by the
 * cube connection, both taken from the inner manager. On a miss the inner call runs and its result
 * is stored only when it is non-null. Value-type results are wrapped or boxed first, because the
 * cache helpers accept only reference types.
 */
using System;
using System.Collections.Generic;
using Microsoft.AnalysisServices;
using GarmeFen.Core;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Olap;
using Pelvazo.Caching;
using Pelvazo.Query.CubeModel;

namespace Pelvazo.Olap.Amo
{
	public class CachingAmoDataManager : IAmoDataManager
	{
		public CachingAmoDataManager(
			IAmoDataManager innerManager,
			ICacheProvider cacheProvider)
		{
			this.innerManager = innerManager;
			cache = cacheProvider;
		}

		public ISecurityAnnotationInfo FetchSecurityAnnotationInfo()
		{
			// This and the NoLogging variant share one key, so whichever runs first fills the
			// entry and the other then returns it without calling its own inner method.
			return FetchFromDatabaseCache(innerManager.FetchSecurityAnnotationInfo, SecurityAnnotationKey);
		}

		public ISecurityAnnotationInfo FetchSecurityAnnotationInfoNoLogging()
		{
			return FetchFromDatabaseCache(innerManager.FetchSecurityAnnotationInfoNoLogging, SecurityAnnotationKey);
		}

		public IWholeModelAnnotationInfo FetchModelAnnotationInfo()
		{
			return FetchFromDatabaseCache(innerManager.FetchModelAnnotationInfo, ModelAnnotationKey);
		}

		public DateTime FetchLastDatabaseUpdate()
		{
			// With the switch on, the update time comes from the process-wide
			// StaticThrottledCubeUpdateTimes instance and the cache entry below is not used.
			if (CoreSwitch.OptimizedCubeDefLoading.Enabled)
				return StaticThrottledCubeUpdateTimes.Instance.DatabaseUpdatedTime(DatabaseConnectionInfo);

			// DateTime is a struct, so it is wrapped in DateWrapper to meet the class constraint
			// and unwrapped through Value.
			return FetchFromDatabaseCache(() => new DateWrapper(innerManager.FetchLastDatabaseUpdate()), "FetchLastDatabaseUpdate")
				.Value;
		}

		public string FetchPublishedDatabaseVersion()
		{
			return FetchFromDatabaseCache(innerManager.FetchPublishedDatabaseVersion, "FetchPublishedDatabaseVersion");
		}

		public IDictionary<string, IEnumerable<string>> FetchDatabaseSecurityMembers()
		{
			// Adds a directory-access dependency on top of the database-scoped entry, since these
			// are security members.
			return FetchFromDatabaseCache(innerManager.FetchDatabaseSecurityMembers, DatabaseSecurityMembersKey, CacheDependencies.DirectoryAccess);
		}

		/// <summary>
		/// Lookups like this one are forwarded to the inner manager on every call, with no caching.
		/// </summary>
		public IReadOnlyList<string> FetchMeasureGroupKeyAttributes(string measureGroupName)
		{
			return innerManager.FetchMeasureGroupKeyAttributes(measureGroupName);
		}

		public IReadOnlyDictionary<string, IReadOnlyList<string>> FetchMeasureGroupRelationships()
		{
			return innerManager.FetchMeasureGroupRelationships();
		}

		public IReadOnlyDictionary<string, string> FetchAllDimensionIds()
		{
			return innerManager.FetchAllDimensionIds();
		}

		public void RefreshConnection()
		{
			innerManager.RefreshConnection();
			// After the inner refresh, removes the shared-cache entry stored under the throttle
			// key for this server and database name.
			cache.Shared.Remove(ThrottledCubeUpdateTimes.ThrottleDatabaseKey(DatabaseConnectionInfo.Server, DatabaseConnectionInfo.DatabaseName));
		}

		public string DatabaseCaption
		{
			get { return innerManager.DatabaseCaption; }
		}

		private IAmoDataManager innerManager;
		private ICacheProvider cache;

		public IPelvazoHierarchy GetAttribute(string attributeUniqueName)
		{
			return innerManager.GetAttribute(attributeUniqueName);
		}

		public PowerBIModelInformation GetPowerBIModelInformation()
		{
			return innerManager.GetPowerBIModelInformation();
		}

		public AttributeType GetAttributeTypeForAttribute(string attributeUniqueName)
		{
			return innerManager.GetAttributeTypeForAttribute(attributeUniqueName);
		}

		public string GetDefaultDimensionForDimensionType(string dimensionType)
		{
			return innerManager.GetDefaultDimensionForDimensionType(dimensionType);
		}

		public string GetDefaultHierarchyForDimensionType(string dimensionType)
		{
			return innerManager.GetDefaultHierarchyForDimensionType(dimensionType);
		}

		public string GetHierarchyLevelForTimeAttributeType(string hierarchyUniqueName, TimeAttributeType attributeType)
		{
			return innerManager.GetHierarchyLevelForTimeAttributeType(hierarchyUniqueName, attributeType);
		}

		public string GetDimensionKeyAttribute(string dimensionUniqueName)
		{
			return innerManager.GetDimensionKeyAttribute(dimensionUniqueName);
		}

		public IReadOnlyList<string> GetAttributeRelationshipsForAttribute(string attributeUniqueName)
		{
			return innerManager.GetAttributeRelationshipsForAttribute(attributeUniqueName);
		}

		public Guid? FetchPelvazoCreatedByModelAnnotation()
		{
			// The cached wrapper carries Guid.Empty to mean no annotation, and Guid.Empty is
			// turned back into null for the caller.
			return FetchFromDatabaseCache(
				() =>
				{
					var result = innerManager.FetchPelvazoCreatedByModelAnnotation();
					// A null result becomes Guid.Empty, so a missing annotation is still cached as
					// a non-null wrapper and the inner call is not repeated.
					return new GuidWrapper(result ?? Guid.Empty);
				},
				PelvazoCreatedByModelKey)?.Value is var wrappedGuid
				&& wrappedGuid is not null
				&& wrappedGuid != Guid.Empty ? wrappedGuid : null;
		}

		public string GetSourceAttributeForLevel(IPelvazoLevel pelvazoLevel)
		{
			return innerManager.GetSourceAttributeForLevel(pelvazoLevel);
		}

		public bool ValidateHierarchyForDimensionType(string uniqueName, string dimensionType)
		{
			return innerManager.ValidateHierarchyForDimensionType(uniqueName, dimensionType);
		}

		public string GetParentMemberForHierarchy(string hierarchyUniqueName)
		{
			return innerManager.GetParentMemberForHierarchy(hierarchyUniqueName);
		}

		public string GetAllMemberUniqueName(string hierarchyUniqueName)
		{
			return innerManager.GetAllMemberUniqueName(hierarchyUniqueName);
		}

		public string GetMeasureGroupId(string measureGroupUniqueName)
		{
			return innerManager.GetMeasureGroupId(measureGroupUniqueName);
		}

		public string GetDimensionId(string dimensionName)
		{
			return innerManager.GetDimensionId(dimensionName);
		}

		public UnknownMemberBehavior DimensionUnknownMemberBehavior(string dimensionName)
		{
			return innerManager.DimensionUnknownMemberBehavior(dimensionName);
		}

		public bool ProcessedWithUnhealthyWarehouse()
		{
			// The bool is boxed to object to satisfy the class constraint and cast back on return.
			return (bool)FetchFromCubeCache<object>(() => innerManager.ProcessedWithUnhealthyWarehouse(), "ProcessedWithUnhealthyWarehouse");
		}

		public IReadOnlyList<string> GetKeyAttributesForLevel(IPelvazoLevel pelvazoLevel)
		{
			return innerManager.GetKeyAttributesForLevel(pelvazoLevel);
		}

		public IReadOnlyList<string> GetKeyAttributesForAttribute(string attributeUniqueName)
		{
			return innerManager.GetKeyAttributesForAttribute(attributeUniqueName);
		}

		public bool IsAttributeKeyDateTyped(string attributeUniqueName)
		{
			return innerManager.IsAttributeKeyDateTyped(attributeUniqueName);
		}

		public IReadOnlyDictionary<string, LinkAttributeAnnotation> GetLinkAttributeAnnotation(string dimensionName)
		{
			// The key includes the dimension name, for example "GetLinkAttributeAnnotation_Sales",
			// so each dimension gets its own entry.
			return FetchFromCubeCache(() => innerManager.GetLinkAttributeAnnotation(dimensionName), "GetLinkAttributeAnnotation_" + dimensionName);
		}

		public DateTime FetchCubeLastUpdated()
		{
			// The throttled path needs a cube connection; when CubeConnectionInfo is null it falls
			// back to the cube cache.
			if (CoreSwitch.OptimizedCubeDefLoading.Enabled && CubeConnectionInfo != null)
			{
				return StaticThrottledCubeUpdateTimes.Instance.CubeUpdatedTime(CubeConnectionInfo);
			}
			return FetchFromCubeCache(() => new DateWrapper(innerManager.FetchCubeLastUpdated()), "FetchCubeLastUpdated")
				.Value;
		}

		/// <summary>
		/// Looks up cacheKey within the database scope of the shared cache. A hit of the wrong type
		/// also counts as a miss because of the as-cast.
		/// </summary>
		private T FetchFromDatabaseCache<T>(Func<T> fetch, string cacheKey, params PelvazoCacheDependency[] extraDependencies)
			where T : class
		{
			var value = CubeCaching.GetDatabaseItem(cache.Shared, DatabaseConnectionInfo, cacheKey) as T;
			if (value == null)
			{
				// fetch runs only on a miss, and its result is returned even when it is not
				// stored.
				value = InsertDatabaseItem(cacheKey, fetch(), extraDependencies);
			}

			return value;
		}

		[return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("value")]
		private T InsertDatabaseItem<T>(string cacheKey, T value, params PelvazoCacheDependency[] extraDependencies)
			where T : class
		{
			// A null result is not stored, so a lookup that returns null runs the inner fetch
			// again on every call.
			if (value != null)
			{
				CubeCaching.InsertDatabaseItem(cache.Shared, DatabaseConnectionInfo, cacheKey, value, extraDependencies);
			}

			return value;
		}

		/// <summary>
		/// Same flow as FetchFromDatabaseCache, but the entries are scoped to CubeConnectionInfo.
		/// </summary>
		private T FetchFromCubeCache<T>(Func<T> fetch, string cacheKey, params PelvazoCacheDependency[] extraDependencies)
			where T : class
		{
			var value = CubeCaching.GetCubeItem(cache.Shared, CubeConnectionInfo, cacheKey) as T;
			if (value == null)
			{
				value = InsertCubeItem(cacheKey, fetch(), extraDependencies);
			}

			return value;
		}

		[return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("value")]
		private T InsertCubeItem<T>(string cacheKey, T value, params PelvazoCacheDependency[] extraDependencies)
			where T : class
		{
			if (value != null)
			{
				CubeCaching.InsertCubeItem(cache.Shared, CubeConnectionInfo, cacheKey, value, extraDependencies);
			}

			return value;
		}

		/// <summary>
		/// Read from the inner manager on each access, so the cache scope always follows the
		/// wrapped connection.
		/// </summary>
		public IDatabaseConnectionInfo DatabaseConnectionInfo
		{
			get { return innerManager.DatabaseConnectionInfo; }
		}

		public ICubeConnectionInfo? CubeConnectionInfo
		{
			get { return innerManager.CubeConnectionInfo; }
		}

		/// <summary>
		/// Keys shared by more than one method are held here, while single-use keys are written
		/// inline as the method name.
		/// </summary>
		private const string SecurityAnnotationKey = "SecurityAnnotation";
		private const string ModelAnnotationKey = "ModelAnnotation";
		private const string DatabaseSecurityMembersKey = "DatabaseSecurityMembers";
		private const string PelvazoCreatedByModelKey = "PelvazoCreatedByModelAnnotation";

		/// <summary>
		/// Reference-type holder that lets a DateTime be stored in the cache.
		/// </summary>
		private class DateWrapper
		{
			public DateWrapper(DateTime value)
			{
				Value = value;
			}

			public DateTime Value { get; }
		}

		/// <summary>
		/// Reference-type holder that lets a Guid be stored in the cache, with Guid.Empty meaning
		/// no value.
		/// </summary>
		private class GuidWrapper
		{
			public GuidWrapper(Guid value)
			{
				Value = value;
			}

			public Guid Value { get; }
		}
	}
}
