/*
 * Lazily loads and caches the metadata of one cube: dimensions, hierarchies, levels, measures,
 * measure groups, named sets, members, member properties and attribute relationships. Most lookups
 * go to the ADOMD data manager, while attribute types, key attributes, relationships and
 * unknown-member settings come from the AMO data manager. Per-key caches are ConcurrentDictionary
 * entries that hold a SafeLazy, so a server call is made on first use of a key and its result is
 * kept for the life of the instance. Cached objects carry a LocalizedForCurrentCulture flag; when
 * it is false, the item is fetched again and its Caption and Description are overwritten, so one
 * shared object follows the current culture. Time support sits on top of these caches: it
 * classifies levels by TimeAttributeType, picks a default time hierarchy, turns member values into
 * dates and finds the member for a calendar day.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Microsoft.AnalysisServices;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Olap;
using GarmeFen.Resources.Query;
using Pelvazo.Caching;
using Pelvazo.Collections;
using Pelvazo.CubeModel.Factory;
using Pelvazo.Mdx;
using Pelvazo.Olap;
using Pelvazo.Olap.Adomd;
using Pelvazo.Olap.Amo;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.Threading;
using Pelvazo.Utilities;
using static GarmeFen.Core.Resources.DataSources.StorageEngine;
using AttributeRelationshipChain = Pelvazo.Query.CubeModel.AttributeRelationshipChain;
using LocalizableCubeString = Pelvazo.Query.CubeModel.LocalizableCubeString;
using PelvazoHierarchyOrigin = Pelvazo.Query.CubeModel.PelvazoHierarchyOrigin;
using QueryText = GarmeFen.Resources.Query.QueryText;

namespace Pelvazo.CubeModel
{
    /// <summary>
    /// Every cache below lives as long as this instance and no member clears the per-key caches;
    /// only the dimension list can be rebuilt, through RepopulateDimensions.
    /// </summary>
    [SuppressMessage("ReSharper", "UseNameofExpression")]
    public class CubeDefinition: ICubeDefinition
    {
        /// <summary>
        /// Supplies the connection key, the cube name for ExistsInCube, the storage engine through
        /// a cast, and the cube configuration used for date key formats.
        /// </summary>
        private readonly ICubeConnectionInfo _connectionInfo;
        /// <summary>
        /// Source of dimensions, hierarchies, levels, measures, measure groups, named sets,
        /// members, leaf tests and culture-specific captions.
        /// </summary>
        private readonly IAdomdDataManager _adomdDataManager;
        /// <summary>
        /// Source of attribute data: key attributes, attribute types, attribute relationships,
        /// unknown-member behaviour, time-level lookups and measure group relationships.
        /// </summary>
        private readonly IAmoDataManager _amoDataManager;
        /// <summary>
        /// Short-term member store that GetMember and HasMember consult before _members; it is
        /// filled through AddShortTermMember.
        /// </summary>
        private readonly IPelvazoMemberCache _pelvazoMemberCache;

        /// <summary>
        /// The constructor makes no server call; measures are loaded only on the first read of
        /// _measures.
        /// </summary>
        public CubeDefinition(ICubeConnectionInfo connectionInfo, IAdomdDataManager adomdDataManager, IAmoDataManager amoDataManager, DateTime lastUpdateTime, Pelvazo.Caching.IRequestCacheHelper requestCacheHelper)
        {
            _connectionInfo = connectionInfo;
            _adomdDataManager = adomdDataManager;
            _amoDataManager = amoDataManager;
            LastUpdateTime = lastUpdateTime;
            // The first access loads every measure from GetMeasures in one call and seeds the
            // collection with them; later misses are fetched one by one in GetMeasure.
            _measures = new SafeLazy<MeasureCollection>(() => new MeasureCollection(_adomdDataManager.GetMeasures()));
            _pelvazoMemberCache = new PelvazoMemberCache(_connectionInfo, requestCacheHelper);
        }

        public ConnectionKey ConnectionKey => _connectionInfo.Key();

        /// <summary>
        /// Part of the cache key in DefaultMeasureName, so a definition with another update time
        /// does not read a default measure stored for an older one.
        /// </summary>
        public DateTime LastUpdateTime { get; }


        #region Description

        public const string ChildrenCardinality = "CHILDREN_CARDINALITY";
        public const string DimUniqueName = "DIMENSION_UNIQUE_NAME";
        public const string HierarchyUniqueName = "HIERARCHY_UNIQUE_NAME";
        public const string MemberType = "MEMBER_TYPE";
        public const string ParentCount = "PARENT_COUNT";
        public const string ParentLevel = "PARENT_LEVEL";
        public const string ParentUniqueName = "PARENT_UNIQUE_NAME";
        public const string MemberValue = "MEMBER_VALUE";
        public const string ForeColorProperty = "ForeColor";
        public const string BackColorProperty = "BackColor";
        public const string CaptionProperty = "Caption";
        public const string MemberPropertyTypeSuffix = "@TYPE";

        /// <summary>
        /// Guards the fill of _description so only one thread queries the server at a time.
        /// </summary>
        private readonly object _descMutex = new object();
        private readonly LocalizableCubeString _description = new LocalizableCubeString();

        public string? Description => LocalizableDescription?.Value;

        /// <summary>
        /// Fetches again whenever the string is empty or has no value for the current culture. An
        /// OlapException returns null without storing anything, so the next read tries the server
        /// again.
        /// </summary>
        private LocalizableString? LocalizableDescription
        {
            get
            {
                if (_description.IsNullOrEmpty() || _description.CurrentCultureValue == null)
                {
                    try
                    {
                        using (PelvazoLock.Lock(_descMutex))
                        {
                            // Checked a second time under the lock because another thread may have
                            // filled the value while this one waited.
                            if (_description.IsNullOrEmpty() || _description.CurrentCultureValue == null)
                            {
                                _description.Value = _adomdDataManager.CubeDefDescription;
                            }
                        }
                    }
                    catch (OlapException)
                    {
                        return null;
                    }
                }
                return _description;
            }
        }

        #endregion

        #region Caption

        private readonly object _captionMutex = new object();
        private readonly LocalizableCubeString _caption = new LocalizableCubeString();

        /// <summary>
        /// Unlike Description this never returns a null object: failures become a null value inside
        /// _caption, which leaves it empty so the next read retries.
        /// </summary>
        public string? Caption => LocalizableCaption.Value;

        public LocalizableCubeString LocalizableCaption
        {
            get
            {
                if (_caption.IsNullOrEmpty() || _caption.CurrentCultureValue == null)
                {
                    using (PelvazoLock.Lock(_captionMutex))
                    {
                        if (_caption.IsNullOrEmpty() || _caption.CurrentCultureValue == null)
                        {
                            _caption.Value = SafeGetCaption();
                        }
                    }
                }
                return _caption;
            }
        }

        /// <summary>
        /// Both ADOMD error types are turned into null so that a caption that cannot be read does
        /// not stop callers that only need display text.
        /// </summary>
        private string? SafeGetCaption()
        {
            try
            {
                return _adomdDataManager.CubeDefCaption;
            }
            catch (OlapException)
            {
                return null;
            }
            catch (Microsoft.AnalysisServices.AdomdClient.AdomdErrorResponseException)
            {
                return null;
            }
        }

        #endregion

        #region DatabaseCaption

        private string? _databaseCaption;

        /// <summary>
        /// Remembered without a lock; a null result is not remembered, so the AMO manager is asked
        /// again on the next read.
        /// </summary>
        public string? DatabaseCaption => _databaseCaption ?? (_databaseCaption = _amoDataManager.DatabaseCaption);

        #endregion

        #region Name

        private string? _name;
        private readonly object _nameMutex = new object();

        /// <summary>
        /// Same double-checked fill as Description; an OlapException returns null and leaves _name
        /// empty, so a later read retries.
        /// </summary>
        public string? Name
        {
            get
            {
                if (_name.IsNullOrEmpty())
                {
                    try
                    {
                        using (PelvazoLock.Lock(_nameMutex))
                        {
                            if (_name.IsNullOrEmpty())
                            {
                                _name = _adomdDataManager.CubeDefName;
                            }
                        }
                    }
                    catch (OlapException)
                    {
                        return null;
                    }
                }
                return _name;
            }
        }

        #endregion

        #region Version

        private Version? _version;
        private readonly object _versionMutex = new object();

        /// <summary>
        /// There is no exception handling here, so server errors reach the caller; a null version
        /// is fetched again on each read.
        /// </summary>
        public Version? Version
        {
            get
            {
                if (_version == null)
                {
                    using (PelvazoLock.Lock(_versionMutex))
                    {
                        if (_version == null)
                        {
                            _version = _adomdDataManager.ServerVersion;
                        }
                    }
                }
                return _version;
            }
        }

        #endregion

        /// <summary>
        /// The connection info must also implement IDatabaseConnectionInfo, otherwise the cast
        /// throws InvalidCastException.
        /// </summary>
        public StorageEngine StorageEngine => ((IDatabaseConnectionInfo) _connectionInfo).StorageEngine;

        /// <summary>
        /// Evaluated lazily: each enumeration takes a new snapshot of Dimensions and reads each
        /// dimension's hierarchy names through the GetHierarchies cache.
        /// </summary>
        public IEnumerable<string> AllHierarchies => Dimensions.NotNull().SelectMany(d => GetHierarchies(d.UniqueName));

        #region Dimensions

        /// <summary>
        /// Set only after the first full load inside the lock on _dimensions, and cleared again by
        /// RepopulateDimensions.
        /// </summary>
        private bool _dimensionsPopulated;
        private readonly DimensionCollection _dimensions = new DimensionCollection();

        /// <summary>
        /// Keyed by UniqueName, so adding a dimension whose unique name is already present throws
        /// ArgumentException; EnsureDimensions checks Contains before adding.
        /// </summary>
        private class DimensionCollection : KeyedCollection<string, IPelvazoDimension>
        {
            protected override string GetKeyForItem(IPelvazoDimension dimension)
            {
                return dimension.UniqueName;
            }
        }

        /// <summary>
        /// An empty name returns null without loading anything; otherwise the list is loaded and
        /// localized first, then read under the same lock that writers use.
        /// </summary>
        public IPelvazoDimension? GetDimension(string uniqueName)
        {
            if (uniqueName.IsNullOrEmpty())
            {
                return null;
            }
            EnsureDimensions();
            using (PelvazoLock.Lock(_dimensions))
            {
                return _dimensions.Contains(uniqueName) ? _dimensions[uniqueName] : null;
            }
        }

        /// <summary>
        /// Maps the given hierarchies to their dimension names and returns the default hierarchy of
        /// the first dimension, in server order, that none of them belongs to. For example, with
        /// dimensions A, B and C and hierarchies only from A, B's default hierarchy is returned;
        /// when every dimension is covered the result is null.
        /// </summary>
        public string? GetFirstNonMatchingHierarchy(IEnumerable<string> existingHierarchies)
        {
            var existingDimensions = this.GetDimensionUniqueNamesForHierarchies(existingHierarchies).ToHashSet();
            var dimension = Dimensions.FirstOrDefault(d => d != null && !existingDimensions.Contains(d.UniqueName));
            return dimension?.DefaultHierarchy;
        }

        /// <summary>
        /// Returns an array copied under the lock, so callers enumerate a snapshot that later
        /// additions or a repopulation do not change.
        /// </summary>
        public IEnumerable<IPelvazoDimension> Dimensions
        {
            get
            {
                EnsureDimensions();
                using (PelvazoLock.Lock(_dimensions))
                {
                    return _dimensions.ToArray();
                }
            }
        }

        /// <summary>
        /// Clears and refills the list while holding the dimension lock; DefaultTimeHierarchy calls
        /// it when the cached dimensions yield no time hierarchy.
        /// </summary>
        private void RepopulateDimensions()
        {
            using (PelvazoLock.Lock(_dimensions))
            {
                _dimensionsPopulated = false;
                _dimensions.Clear();
                EnsureDimensions();
            }
        }

        /// <summary>
        /// Runs in two phases. The first is a one-time load guarded by a double check. The second
        /// runs on every call: when any dimension is not localized for the current culture, all
        /// dimensions are fetched again, existing ones get new captions and descriptions, and
        /// unknown ones are added.
        /// </summary>
        private void EnsureDimensions()
        {
            if (!_dimensionsPopulated)
            {
                using (PelvazoLock.Lock(_dimensions))
                {
                    if (!_dimensionsPopulated)
                    {
                        _dimensions.AddRange(_adomdDataManager.GetDimensions());
                        // The indexer throws KeyNotFoundException if the server returned no
                        // dimension named [Measures]; its caption is replaced with the
                        // application's own label.
                        _dimensions["[Measures]"].Caption = QueryText.Label_Measures;
                        _dimensionsPopulated = true;
                    }
                }
            }
            // we add any new dimensions 
            using (PelvazoLock.Lock(_dimensions))
            {
                // The whole dimension list is fetched again whenever a single dimension is
                // unlocalized, so the cost of a culture change is one GetDimensions call.
                if (_dimensions.Any(d => !d.LocalizedForCurrentCulture))
                {
                    _adomdDataManager.GetDimensions().ForEach(localized =>
                    {
                        if (_dimensions.Contains(localized.UniqueName))
                        {
                            var existing = _dimensions[localized.UniqueName];
                            existing.Caption = localized.Caption; // reset caption in case it has been localized
                            existing.Description = localized.Description;
                        }
                        else
                        {
                            _dimensions.Add(localized); // add new dimension
                        }
                    });
                    // Needed again because the loop above copied the server caption onto
                    // [Measures].
                    _dimensions["[Measures]"].Caption = QueryText.Label_Measures;    // reset caption in case it has been localized;
                }
            }
        }

        /// <summary>
        /// Keyed by dimension unique name; each value is computed once from the AMO setting.
        /// </summary>
        private readonly ConcurrentDictionary<string, SafeLazy<UnknownMemberBehavior>> _dimensionUnknownMemberBehaviors = new ConcurrentDictionary<string, SafeLazy<UnknownMemberBehavior>>();
        
        /// <summary>
        /// True when the dimension's behaviour is anything but None. An unknown dimension counts as
        /// None and gives false. The AMO manager is asked by the dimension's Name, not its unique
        /// name.
        /// </summary>
        public bool DimensionHasUnknownMember(string uniqueName) => !(_dimensionUnknownMemberBehaviors.GetOrAdd(uniqueName, _ => new SafeLazy<UnknownMemberBehavior>(() =>
        {
            var dimension = GetDimension(uniqueName);
            return dimension != null ? _amoDataManager.DimensionUnknownMemberBehavior(dimension.Name) : UnknownMemberBehavior.None;
        })).Value == UnknownMemberBehavior.None);

        #endregion

        #region Measures and MeasureGroups

        /// <summary>
        /// Combined with LastUpdateTime in DefaultMeasureName; the time is turned into text with
        /// the current culture's format.
        /// </summary>
        private const string DefaultMeasureKey = "DefaultMeasureCacheKey"; //$NON-NLS$
        private readonly object _defaultMeasureGroupMutex = new object();
        private readonly ConcurrentDictionary<string, SafeLazy<IPelvazoMeasureGroup>> _measureGroups = new ConcurrentDictionary<string, SafeLazy<IPelvazoMeasureGroup>>();

        #region Default Measure

        /// <summary>
        /// Resolves the cached name through GetMeasure, so it returns the same measure object as
        /// any other lookup by that name.
        /// </summary>
        public IPelvazoMeasure? DefaultMeasure => GetMeasure(DefaultMeasureName);

        /// <summary>
        /// Stored in CubeCaching per current user and connection instead of a field, so instances
        /// with the same update time share it. The lookup is double-checked under
        /// _defaultMeasureGroupMutex, and a null from the server reads back as a miss, so it is
        /// fetched again next time.
        /// </summary>
        public string DefaultMeasureName
        {
            get
            {
                var cacheKey = DefaultMeasureKey + LastUpdateTime;
                var result = CubeCaching.GetCubeItem(CacheProvider.CurrentUser, _connectionInfo, cacheKey) as string;
                if (result == null)
                {
                    using (PelvazoLock.Lock(_defaultMeasureGroupMutex))
                    {
                        result = CubeCaching.GetCubeItem(CacheProvider.CurrentUser, _connectionInfo, cacheKey) as string;
                        if (result == null)
                        {
                            result = _adomdDataManager.GetDefaultMeasure();
                            CubeCaching.InsertCubeItem(CacheProvider.CurrentUser, _connectionInfo, cacheKey, result);
                        }   
                    }
                }
                return result;
            }
        }

        #endregion

        /// <summary>
        /// Remains null until DefaultTimeHierarchy finds a hierarchy; a failed search is not
        /// remembered.
        /// </summary>
        private string? _defaultTimeHierarchy;

        #endregion

        #region Attributes

        /// <summary>
        /// Key attributes by attribute unique name, loaded from AMO; a null result is cached too.
        /// </summary>
        private readonly ConcurrentDictionary<string, SafeLazy<IPelvazoHierarchy?>> _keyAttributes = new ConcurrentDictionary<string, SafeLazy<IPelvazoHierarchy?>>();
        /// <summary>
        /// Relationship chains by dimension unique name, each list built once from the dimension's
        /// key attribute.
        /// </summary>
        private readonly ConcurrentDictionary<string, SafeLazy<IReadOnlyList<AttributeRelationshipChain>>> _attributeChains = new ConcurrentDictionary<string, SafeLazy<IReadOnlyList<AttributeRelationshipChain>>>();
        /// <summary>
        /// The attributes directly related to each attribute, used as the branches in
        /// GetAttributeRelationshipChains.
        /// </summary>
        private readonly ConcurrentDictionary<string, SafeLazy<IReadOnlyList<string>>> _attributeRelationships = new ConcurrentDictionary<string, SafeLazy<IReadOnlyList<string>>>();

        /// <summary>
        /// The attribute is cached once per name, while its caption and description are refreshed
        /// from AMO whenever the cached object is not localized for the current culture.
        /// </summary>
        public IPelvazoHierarchy? GetKeyAttribute(string uniqueName)
        {
            if (uniqueName.IsNullOrEmpty())
            {
                return null;
            }
            var result = _keyAttributes.GetOrAdd(uniqueName, key => new SafeLazy<IPelvazoHierarchy?>(() => _amoDataManager.GetAttribute(key))).Value;
            if (result != null && !result.LocalizedForCurrentCulture)
            {
                var localized = _amoDataManager.GetAttribute(result.UniqueName);
                result.Caption = localized.Caption;
                result.Description = localized.Description;
            }
            return result;
        }

        /// <summary>
        /// Builds every chain of the attribute's dimension once, then returns only the chains that
        /// contain the requested attribute. [Measures] and names that are neither a hierarchy nor a
        /// key attribute give an empty result.
        /// </summary>
        public IEnumerable<AttributeRelationshipChain> GetAttributeChains(string attributeUniqueName)
        {
            if (attributeUniqueName == "[Measures]")
            {
                return Array.Empty<AttributeRelationshipChain>();
            }
            var attribute = GetHierarchy(attributeUniqueName) ?? GetKeyAttribute(attributeUniqueName);
            if (attribute == null)
            {
                return Array.Empty<AttributeRelationshipChain>();
            }
            return _attributeChains.GetOrAdd(attribute.DimensionUniqueName, d => new SafeLazy<IReadOnlyList<AttributeRelationshipChain>>(() => GetAttributeRelationshipChains(new AttributeRelationshipChain(_amoDataManager.GetDimensionKeyAttribute(d).Maybe())))).Value.Where(c => c.Contains(attributeUniqueName));
        }

        /// <summary>
        /// Works depth first from the chain's first element, prepending each related attribute. For
        /// example, starting from key attribute Date, with Date related to Month and Month related
        /// to Year, the steps are [Date], then [Month, Date], then [Year, Month, Date], which is
        /// returned when Year has no relationships. If an attribute has two related attributes, the
        /// chain splits into two.
        /// </summary>
        private IReadOnlyList<AttributeRelationshipChain> GetAttributeRelationshipChains(AttributeRelationshipChain attributes)
        {
            var typedAttributes = _attributeRelationships.GetOrAdd(attributes.First(), attr => new SafeLazy<IReadOnlyList<string>>(() => GetAttributeRelationshipsForAttribute(attr))).Value;

            if (typedAttributes.Any())
            {
                return typedAttributes.SelectMany(a => GetAttributeRelationshipChains(new AttributeRelationshipChain(attributes.Prepend(a)))).ToArray();
            }
            return new[] { attributes };
        }

        private IReadOnlyList<string> GetAttributeRelationshipsForAttribute(string attributeUniqueName) => _amoDataManager.GetAttributeRelationshipsForAttribute(attributeUniqueName);

        #endregion

        #region Hierarchies

        private readonly ConcurrentDictionary<string, SafeLazy<IReadOnlyList<string>>> _dimensionHierarchies = new ConcurrentDictionary<string, SafeLazy<IReadOnlyList<string>>>();
        private readonly ConcurrentDictionary<string, SafeLazy<bool>> _isTimeHierarchies = new ConcurrentDictionary<string, SafeLazy<bool>>();
        private readonly ConcurrentDictionary<string, SafeLazy<IPelvazoHierarchy?>> _hierarchies = new ConcurrentDictionary<string, SafeLazy<IPelvazoHierarchy?>>();
        private readonly ConcurrentDictionary<string, SafeLazy<bool>> _existsInCube = new ConcurrentDictionary<string, SafeLazy<bool>>();

        /// <summary>
        /// Returns hierarchy names only, in the order the server lists them, cached per dimension;
        /// an empty dimension name returns an empty list without a query.
        /// </summary>
        public IReadOnlyList<string> GetHierarchies(string dimensionUniqueName)
        {
            if (dimensionUniqueName.IsNullOrEmpty())
            {
                return Array.Empty<string>();
            }
            return _dimensionHierarchies.GetOrAdd(dimensionUniqueName, key => new SafeLazy<IReadOnlyList<string>>(() => _adomdDataManager.GetHierarchies(key).Select(h => h.UniqueName).ToArray())).Value;
        }

        /// <summary>
        /// True only when the hierarchy exists and its origin is AttributeHierarchy.
        /// </summary>
        public bool IsAttributeHierarchy(string hierarchyUniqueName)
        {
            return GetHierarchy(hierarchyUniqueName).Safe(h => h.HierarchyOrigin == PelvazoHierarchyOrigin.AttributeHierarchy);
        }

        /// <summary>
        /// Cached per name, including false results; an empty name is false without a lookup.
        /// </summary>
        public bool IsTimeHierarchy(string hierarchyUniqueName)
        {
            if (hierarchyUniqueName.IsNullOrEmpty())
            {
                return false;
            }
            return _isTimeHierarchies.GetOrAdd(hierarchyUniqueName, key => new SafeLazy<bool>(() => CalculateIsTimeHierarchy(key))).Value;
        }

        /// <summary>
        /// Falls back to the key attributes when the name is not a hierarchy. Only the last level,
        /// which is the lowest one, is checked: its source attribute must have an AMO attribute
        /// type that IsTimeAttributeType accepts. For example, in Year, Quarter, Month, Date only
        /// the Date level decides the result.
        /// </summary>
        private bool CalculateIsTimeHierarchy(string hierarchyUniqueName)
        {
            var hierarchy = GetHierarchy(hierarchyUniqueName) ?? GetKeyAttribute(hierarchyUniqueName);
            if (hierarchy != null)
            {
                var sourceAttribute = GetSourceAttributeForLevel(GetLevels(hierarchyUniqueName).LastOrDefault());
                if (sourceAttribute != null && _amoDataManager.GetAttributeTypeForAttribute(sourceAttribute).IsTimeAttributeType())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The hierarchy is cached once per name, and its caption and description are fetched again
        /// whenever it is not localized for the current culture.
        /// </summary>
        public IPelvazoHierarchy? GetHierarchy(string uniqueName)
        {
            if (uniqueName.IsNullOrEmpty())
            {
                return null;
            }
            var result = _hierarchies.GetOrAdd(uniqueName, key => new SafeLazy<IPelvazoHierarchy?>(() => _adomdDataManager.GetHierarchy(key))).Value;
            if (result != null && !result.LocalizedForCurrentCulture)
            {
                var localized = _adomdDataManager.GetHierarchy(result.UniqueName);
                result.Caption = localized.Caption;
                result.Description = localized.Description;
            }
            return result;
        }

        /// <summary>
        /// Searches the cached dimensions, and if nothing is found, repopulates them and searches
        /// once more. Only a found hierarchy is cached. If both searches fail, an OlapException
        /// lists every dimension unique name on its own line, and the next read repeats both
        /// searches.
        /// </summary>
        public string DefaultTimeHierarchy
        {
            get
            {
                if (_defaultTimeHierarchy == null)
                {
                    var result = FindDefaultTimeHierarchy();
                    if (result == null)
                    {
                        RepopulateDimensions();
                        result = FindDefaultTimeHierarchy();
                    }
                    _defaultTimeHierarchy = result;
                }
                if (_defaultTimeHierarchy == null)
                {
                    throw new OlapException($"No time hierarchy in cube. Available dimensions: {string.Concat(Dimensions.Select(d => Environment.NewLine + d.UniqueName))}", QueryText.Error_NoTimeHierarchy, Pelvazo.Query.QueryText.Error_Query);
                }
                return _defaultTimeHierarchy;
            }
        }

        #endregion

        /// <summary>
        /// Returns duplicates of the cached members, or of the inputs when nothing is cached, and
        /// fills DateValue on the eligible ones. Members are grouped by hierarchy, one
        /// GetDateMemberFirstLeafValues call is made per group, and each member in the group is
        /// paired with the parsed value at the same position.
        /// </summary>
        public IReadOnlyList<IPelvazoMember> DatePopulatedMembers (IEnumerable<IPelvazoMember> members)
        {
            var result = members.Select(m => AbstractPelvazoCellSetFactory.GetDuplicateMember(GetMember(m.UniqueName) ?? m, m.UniqueName)).ToArray();
            // Only real server members without a date are sent to the server; Pelvazo members,
            // unknown members and members already holding a DateValue are left as they are.
            var membersGroupedByLastPart = result.Where(m =>
            {
                // Names may carry a duplicate marker; it is stripped before the name tests and
                // before the names are sent to the server.
                var uniqueName = AbstractPelvazoCellSetFactory.StripDuplicateMarker(m.UniqueName);
                return !QueryPart.IsPelvazoMemberUniqueName(uniqueName) && !uniqueName.EndsWith("UNKNOWNMEMBER",
                           StringComparison.OrdinalIgnoreCase) && !uniqueName.EndsWith("[UNKNOWNMEMBER]", StringComparison.OrdinalIgnoreCase) && !m.DateValue.HasValue;
            }).ToArray().GroupBy(member => member.Hierarchy);
            foreach (var grouping in membersGroupedByLastPart)
            {
                var leafResult = ParseResult(_adomdDataManager.GetDateMemberFirstLeafValues(grouping.Select(m => AbstractPelvazoCellSetFactory.StripDuplicateMarker(m.UniqueName)))).ToArray();
                grouping.ForEach2(leafResult, (m, d) => { m.DateValue = d; });
            }
            return result;
        }

        /// <summary>
        /// Parses with the cube culture first. The whole batch is parsed again with the other
        /// day/month order if any non-empty value fails, or if the first value and the next sibling
        /// of the first leaf are more than a day apart. The other culture is en-US when the cube
        /// culture's MonthDayPattern matches en-GB's, and en-GB otherwise.
        /// </summary>
        private static IEnumerable<DateTime?> ParseResult(LeafValueResult result)
        {
            var parsed = result.FirstLeafValues.Select(x => new { StringValue = x, DateValue = ParseDate(x, GarmeFen.Core.Cultures.CurrentCultures.Cube) }).ToArray();
            if (parsed.Any(x => !x.StringValue.IsNullOrEmpty() && !x.DateValue.HasValue) ||
                parsed.Any() && DatesRequireReadjusting(parsed.First().DateValue, result))
            {
                var culture = GarmeFen.Core.Cultures.CurrentCultures.Cube.DateTimeFormat.MonthDayPattern == new CultureInfo("en-GB").DateTimeFormat.MonthDayPattern ? new CultureInfo("en-US") : new CultureInfo("en-GB");
                return parsed.Select(d => ParseDate(d.StringValue, culture));
            }
            return parsed.Select(d => d.DateValue);
        }

        /// <summary>
        /// Adjacent day members should differ by one day. When day and month are read the wrong way
        /// round, neighbours show up about a month apart, which is over the 1.01-day limit. A
        /// missing or unparsable value on either side gives false.
        /// </summary>
        private static bool DatesRequireReadjusting(DateTime? firstDate, LeafValueResult result)
        {
            // check the next direct sibling is one day later
            var secondResult = ParseDate(result.FirstLeafNextSiblingValue, GarmeFen.Core.Cultures.CurrentCultures.Cube);
            if (!firstDate.HasValue || !secondResult.HasValue)
            {
                return false;
            }
            return (secondResult.Value - firstDate.Value).TotalDays > 1.01;
        }

        /// <summary>
        /// Null or empty text and text that does not parse both give null; AssumeLocal makes values
        /// without an offset local times.
        /// </summary>
        public static DateTime? ParseDate(string memberValue, CultureInfo culture)
        {
            if (memberValue.IsNullOrEmpty())
            {
                return null;
            }
            return DateTime.TryParse(memberValue, culture, DateTimeStyles.AssumeLocal, out var parsedValue) ? parsedValue : null as DateTime?;
        }

        /// <summary>
        /// Uses one of two strategies, chosen by a resource switch. With the switch on, it tries
        /// the named standard hierarchies, then [Date] hierarchies, then hierarchies of visible
        /// dimensions of type Time; each must have more than two levels and a Days, Weeks or
        /// FourWeeks level. With the switch off, it scans every time hierarchy.
        /// </summary>
        private string? FindDefaultTimeHierarchy()
        {
            if (ResourceSwitch.SimpleDefaultTimeHierarchy.Enabled)
            {
                return GetStandardCalenderTimeHierarchyUniqueName() ??
                       GetFirstMatchingHierarchyUniqueName() ??
                       GetFirstMatchingHierarchyUniqueNameFromTimeDimensions();
            }

            IEnumerable<string> timeHierarchies = Dimensions.SelectMany(d => GetHierarchies(d.UniqueName)).Where(IsTimeHierarchy);
            string? firstResult = null;
            // prefer ones with a days level as they are more likely the default
            foreach (var hierarchyUniqueName in timeHierarchies)
            {
                if (firstResult == null)
                {
                    firstResult = hierarchyUniqueName;
                }
                // Prefers a hierarchy with a Days level and more than two levels. For example, if
                // a fiscal year-month hierarchy comes before a calendar hierarchy that has days,
                // the calendar one is returned; if no hierarchy has days, the first time hierarchy
                // is kept.
                if (GetLevel(hierarchyUniqueName, TimeAttributeType.Days) != null && GetLevels(hierarchyUniqueName).CountGreaterThan(2))
                {
                    return hierarchyUniqueName;
                }
            }
            return firstResult;
        }

        /// <summary>
        /// Tabular models are checked for the names ending in "Key", multidimensional ones for the
        /// plain names, and in both cases Calendar is tried before Fiscal.
        /// </summary>
        private string? GetStandardCalenderTimeHierarchyUniqueName()
        {
            if (StorageEngine == Tabular)
            {
                return (GetHierarchy("[Date].[Calendar YQMD Key]") ?? GetHierarchy("[Date].[Fiscal YQMD Key]"))?.UniqueName;
            }
            else
            {
                return (GetHierarchy("[Date].[Calendar YQMD]") ?? GetHierarchy("[Date].[Fiscal YQMD]"))?.UniqueName;
            }
        }

        /// <summary>
        /// GetLevels is called twice per hierarchy, but both calls read the same cached list.
        /// </summary>
        private string? GetFirstMatchingHierarchyUniqueName()
        {
            return GetHierarchies("[Date]").FirstOrDefault(hierarchyUn => GetLevels(hierarchyUn).Count() > 2 && GetLevels(hierarchyUn)
            .Any(l => 
            
            l.TimeAttributeType == TimeAttributeType.Days ||
            l.TimeAttributeType == TimeAttributeType.Weeks ||
            l.TimeAttributeType == TimeAttributeType.FourWeeks));
        }

        private string? GetFirstMatchingHierarchyUniqueNameFromTimeDimensions()
        {
            return  Dimensions.Where(d => d.IsHidden == false && d.Type == "Time").SelectMany(d => GetHierarchies(d.UniqueName)).FirstOrDefault(hierarchyUn => GetLevels(hierarchyUn).Count() > 2 && GetLevels(hierarchyUn)
                .Any(l => 
                    
                    l.TimeAttributeType == TimeAttributeType.Days ||
                    l.TimeAttributeType == TimeAttributeType.Weeks ||
                    l.TimeAttributeType == TimeAttributeType.FourWeeks));
        }

        /// <summary>
        /// Caches true and false per name for the life of the instance; a null name makes
        /// ConcurrentDictionary throw ArgumentNullException.
        /// </summary>
        public bool ExistsInCube(string uniqueName)
        {
            return _existsInCube.GetOrAdd(uniqueName, key => new SafeLazy<bool>(() => _adomdDataManager.CanQueryUniqueName(_connectionInfo.CubeName, key))).Value;
        }

        #region Levels

        /// <summary>
        /// Levels by level unique name. GetLevelsForHierarchy puts its levels here too, so both
        /// lookups return the same object.
        /// </summary>
        private readonly ConcurrentDictionary<string, SafeLazy<IPelvazoLevel?>> _levels = new ConcurrentDictionary<string, SafeLazy<IPelvazoLevel?>>();
        private readonly ConcurrentDictionary<string, SafeLazy<IReadOnlyList<IPelvazoLevel>>> _hierarchyLevels = new ConcurrentDictionary<string, SafeLazy<IReadOnlyList<IPelvazoLevel>>>();

        /// <summary>
        /// TimeAttributeType is set once when the level is first loaded; caption and description
        /// are refreshed on each call when not localized.
        /// </summary>
        public IPelvazoLevel? GetLevel(string levelUniqueName)
        {
            if (levelUniqueName.IsNullOrEmpty())
            {
                return null;
            }
            var level = _levels.GetOrAdd(levelUniqueName, key => new SafeLazy<IPelvazoLevel?>(() => EnsureTimeAttributeType(_adomdDataManager.GetLevel(key)))).Value;
            return LocalizedForCurrentCulture(level);
        }

        [return: NotNullIfNotNull("level")]
        private IPelvazoLevel? LocalizedForCurrentCulture(IPelvazoLevel? level)
        {
            if (level != null && !level.LocalizedForCurrentCulture)
            {
                var localized = _adomdDataManager.GetLevel(level.UniqueName);
                level.Caption = localized.Caption;
                level.Description = localized.Description;
            }
            return level;
        }

        /// <summary>
        /// Changes the cached level in place and only when no type is set yet, so a type supplied
        /// by the server is kept.
        /// </summary>
        [return:NotNullIfNotNull("level")]
        private IPelvazoLevel? EnsureTimeAttributeType(IPelvazoLevel? level)
        {
            if (level != null)
            {
                if (!level.TimeAttributeType.HasValue)
                {
                    level.TimeAttributeType = GetTimeAttributeTypeFromMetaDataOrFallbackToDescription(level);
                }
            }
            return level;
        }

        /// <summary>
        /// Resolved in three steps. A level without a source attribute gives Other. Otherwise the
        /// AMO attribute type is mapped, and when that mapping is Other, the description of the
        /// source attribute's key attribute is parsed as an enum name.
        /// </summary>
        private TimeAttributeType GetTimeAttributeTypeFromMetaDataOrFallbackToDescription(IPelvazoLevel level)
        {
            var sourceAttribute = GetSourceAttributeForLevel(level);
            if (sourceAttribute == null)
            {
                return TimeAttributeType.Other;
            }
            var result = GetTimeAttributeTypeFromMetaData(sourceAttribute);
            if (result == TimeAttributeType.Other)
            {
                return GetTimeAttributeFromDescription(sourceAttribute);
            }
            return result;
        }

        private TimeAttributeType GetTimeAttributeFromDescription(string sourceAttribute)
        {
            var hierarchyAttribute = GetKeyAttribute(sourceAttribute);

            // Enum.TryParse with this overload is case-sensitive and also accepts numbers, so a
            // description of "Days" gives Days, "days" gives Other, and a digit string gives that
            // numeric value.
            return Enum.TryParse<TimeAttributeType>(hierarchyAttribute?.Description, out var d) ? d : TimeAttributeType.Other;
        }

        private TimeAttributeType GetTimeAttributeTypeFromMetaData(string sourceAttribute)
        {
            return _amoDataManager.GetAttributeTypeForAttribute(sourceAttribute).ToTimeAttributeType();
        }

        /// <summary>
        /// The number is a zero-based position in GetLevels; a negative or too large number gives
        /// null.
        /// </summary>
        public IPelvazoLevel? GetLevel(string hierarchyUniqueName, int number)
        {
            if (hierarchyUniqueName.IsNullOrEmpty())
            {
                return null;
            }

            return GetLevels(hierarchyUniqueName).ElementAtOrDefault(number);
        }

        /// <summary>
        /// Returns the first level in hierarchy order whose type matches; levels with no type set
        /// never match.
        /// </summary>
        public IPelvazoLevel? GetLevel(string hierarchyUniqueName, TimeAttributeType attributeType)
        {
            if (hierarchyUniqueName.IsNullOrEmpty())
            {
                return null;
            }
            return GetLevels(hierarchyUniqueName).FirstOrDefault(l => l.TimeAttributeType == attributeType );
        }

        public IEnumerable<IPelvazoLevel> GetLevels(string hierarchyUniqueName)
        {
            // Pelvazo members and empty names have no levels on the server, so no query is made
            // for them.
            if (hierarchyUniqueName.IsNullOrEmpty() || QueryPart.IsPelvazoMemberUniqueName(hierarchyUniqueName))
            {
                return Array.Empty<IPelvazoLevel>();
            }
            // Select is deferred, so the localization check runs again each time the result is
            // enumerated.
            return _hierarchyLevels.GetOrAdd(hierarchyUniqueName, key => new SafeLazy<IReadOnlyList<IPelvazoLevel>>(() => GetLevelsForHierarchy(key))).Value
                .Select(l => LocalizedForCurrentCulture(l));
        }

        /// <summary>
        /// Reuses any level already in _levels so that GetLevel and GetLevels share one object,
        /// then overwrites caption and description with this fetch's values.
        /// </summary>
        private IReadOnlyList<IPelvazoLevel> GetLevelsForHierarchy(string hierarchyUniqueName)
        {
            return _adomdDataManager.GetLevels(hierarchyUniqueName).Select(l =>
            {
                var level = _levels.GetOrAdd(l.UniqueName, new SafeLazy<IPelvazoLevel?>(() => EnsureTimeAttributeType(l))).Value; // we want to first check if a level is already in the cache
                level.Caption = l.Caption; // but this is now our authority so we overwrite
                level.Description = l.Description;
                return level;
            }).ToArray();
        }

        private readonly ConcurrentDictionary<string, SafeLazy<string?>> _levelSourceAttributes = new ConcurrentDictionary<string, SafeLazy<string?>>();

        /// <summary>
        /// Cached by level unique name, including a null result; a null level gives null without a
        /// lookup.
        /// </summary>
        public string? GetSourceAttributeForLevel(IPelvazoLevel? level)
        {
            if (level == null)
            {
                return null;
            }
            return _levelSourceAttributes.GetOrAdd(level.UniqueName, _ => new SafeLazy<string?>(() => _amoDataManager.GetSourceAttributeForLevel(level))).Value;
        }

        private readonly ConcurrentDictionary<string, SafeLazy<IReadOnlyList<string>>> _levelKeyAttributes = new ConcurrentDictionary<string, SafeLazy<IReadOnlyList<string>>>();

        /// <summary>
        /// Cached by level unique name; a null level gives an empty list.
        /// </summary>
        public IReadOnlyList<string> GetKeyAttributesForLevel(IPelvazoLevel? level)
        {
            if (level == null)
            {
                return Array.Empty<string>();
            }
            return _levelKeyAttributes.GetOrAdd(level.UniqueName, _ => new SafeLazy<IReadOnlyList<string>>(() => _amoDataManager.GetKeyAttributesForLevel(level))).Value;
        }

        #endregion

        #region Attribute

        private readonly ConcurrentDictionary<string, SafeLazy<IReadOnlyList<string>>> _attributeKeyAttributes = new ConcurrentDictionary<string, SafeLazy<IReadOnlyList<string>>>();

        /// <summary>
        /// Cached by attribute unique name; null or empty names give an empty list without a query.
        /// </summary>
        public IReadOnlyList<string> GetKeyAttributesForAttribute(string? attributeUniqueName)
        {
            if (attributeUniqueName.IsNullOrEmpty())
            {
                return Array.Empty<string>();
            }
            return _attributeKeyAttributes.GetOrAdd(attributeUniqueName, un => new SafeLazy<IReadOnlyList<string>>(() => _amoDataManager.GetKeyAttributesForAttribute(un))).Value;
        }

        #endregion

        #region Measures

        private readonly SafeLazy<MeasureCollection> _measures;
        /// <summary>
        /// Measures grouped by measure group, filled once from Measures and guarded by locking the
        /// dictionary itself.
        /// </summary>
        private readonly Dictionary<string, List<IPelvazoMeasure>> _measureGroupMeasures = new Dictionary<string, List<IPelvazoMeasure>>();
        private bool _measureGroupMeasuresPopulated;

        /// <summary>
        /// Maps lookup keys to measures. Several keys can point to one measure, and a key can point
        /// to null to remember that nothing was found.
        /// </summary>
        private class MeasureCollection
        {
            private class KeyValuePairedMeasureCollection: KeyedCollection<string, KeyValuePair<string, IPelvazoMeasure>>
            {
                protected override string GetKeyForItem(KeyValuePair<string, IPelvazoMeasure> item)
                {
                    return item.Key;
                }
            }

            private readonly KeyValuePairedMeasureCollection _innerCollection = new KeyValuePairedMeasureCollection();
            private readonly object _measureMutex = new object();

            public MeasureCollection(IEnumerable<IPelvazoMeasure> values)
            {
                _innerCollection.AddRange(values.Select(CreateKeyValuePair));
            }

            public IReadOnlyList<IPelvazoMeasure> Values
            {
                get
                {
                    using (PelvazoLock.Lock(_measureMutex))
                    {
                        // NotNull drops the remembered misses and Distinct drops the extra keys
                        // that point to the same measure.
                        return _innerCollection.Select(m => m.Value).NotNull().Distinct().ToArray();
                    }
                }
            }

            /// <summary>
            /// Checks under the lock, runs the factory outside it, then checks again before adding.
            /// If key K returns a measure with UniqueName U, both K and U are stored for that
            /// measure; if U is already present, K is mapped to the existing measure, so each
            /// unique name keeps a single instance.
            /// </summary>
            public IPelvazoMeasure? GetOrCreate(string key, Func<IPelvazoMeasure?> valueFactory)
            {
                using (PelvazoLock.Lock(_measureMutex))
                {
                    if (_innerCollection.Contains(key))
                    {
                        return _innerCollection[key].Value;
                    }
                }
                var creationResult = valueFactory(); // time consuming so perform outside of the lock
                using (PelvazoLock.Lock(_measureMutex))
                {
                    if (_innerCollection.Contains(key)) // was added while we were constructing
                    {
                        return _innerCollection[key].Value;
                    }
                    if (creationResult == null)
                    {
                        // A null result is stored under the key, so later calls return null
                        // without calling the factory again.
                        Add(key, null);
                        return null;
                    }
                    if (_innerCollection.Contains(creationResult.UniqueName)) // get the local one if it allready exists (was added before we were locked)
                    {
                        creationResult = _innerCollection[creationResult.UniqueName].Value;
                        Add(key, creationResult);
                    }
                    else
                    {
                        Add(key, creationResult);
                        if (!Equals(key, creationResult.UniqueName))
                        {
                            Add(creationResult.UniqueName, creationResult);
                        }
                    }
                    return creationResult;
                }
            }

            /// <summary>
            /// The keyed collection throws on a duplicate key; every caller checks Contains under
            /// _measureMutex first.
            /// </summary>
            private void Add(string key, IPelvazoMeasure? measure)
            {
                _innerCollection.Add(CreateKeyValuePair(key, measure));
            }

            public IPelvazoMeasure? Get(string key)
            {
                using (PelvazoLock.Lock(_measureMutex))
                {
                    if (!_innerCollection.Contains(key))
                    {
                        return null;
                    }
                    return _innerCollection[key].Value;
                }
            }

            private static KeyValuePair<string, IPelvazoMeasure> CreateKeyValuePair(IPelvazoMeasure item) { return CreateKeyValuePair(item.UniqueName, item); }

            private static KeyValuePair<string, IPelvazoMeasure> CreateKeyValuePair(string key, IPelvazoMeasure? value) { return new KeyValuePair<string, IPelvazoMeasure>(key, value!); }
        }


        /// <summary>
        /// The duplicate marker is stripped so that duplicated and plain names resolve to one
        /// measure. The localization refresh makes one more GetMeasure call.
        /// </summary>
        public IPelvazoMeasure? GetMeasure(string uniqueName)
        {
            if (uniqueName.IsNullOrEmpty())
            {
                return null;
            }
            uniqueName = AbstractPelvazoCellSetFactory.StripDuplicateMarker(uniqueName);
            var check = _measures.Value.GetOrCreate(uniqueName, () => _adomdDataManager.GetMeasure(uniqueName));

            if (check != null && !check.LocalizedForCurrentCulture)
            {
                var localized = _adomdDataManager.GetMeasure(uniqueName);
                UpdateMeasureLocalization(check, localized);
            }
            return check;
        }

        /// <summary>
        /// Groups are built once from every measure known at that moment, so measures added later
        /// through GetMeasure do not appear. An unknown group gives a new empty list, while a known
        /// group gives the cached list itself.
        /// </summary>
        public IReadOnlyCollection<IPelvazoMeasure> GetMeasureGroupMeasures (string measureGroupName)
        {
            if (measureGroupName.IsNullOrEmpty())
            {
                return Array.Empty<IPelvazoMeasure>();
            }
            if (!_measureGroupMeasuresPopulated)
            {
                using (PelvazoLock.Lock(_measureGroupMeasures))
                {
                    if (!_measureGroupMeasuresPopulated)
                    {
                        foreach (var grouping in Measures.GroupBy(m => m.MeasureGroup))
                        {
                            _measureGroupMeasures.GetOrCreateNew(grouping.Key).AddRange(grouping);
                        }
                        _measureGroupMeasuresPopulated = true;
                    }
                }
            }
            return _measureGroupMeasures.Get(measureGroupName) ?? new List<IPelvazoMeasure>();
        }

        /// <summary>
        /// Localizes all measures first if needed, then returns a snapshot without nulls or
        /// duplicates.
        /// </summary>
        public IReadOnlyCollection<IPelvazoMeasure> Measures
        {
            get
            {
                EnsureMeasuresAreLocalized();
                return _measures.Value.Values;
            }
        }

        /// <summary>
        /// Makes one full GetMeasures call when any cached measure is unlocalized; measures the
        /// server returns that are not in the collection are skipped, because Get returns null for
        /// them.
        /// </summary>
        private void EnsureMeasuresAreLocalized()
        {
            if (_measures.Value.Values.Any(m => !m.LocalizedForCurrentCulture))
            {
                _adomdDataManager.GetMeasures().ForEach(measure =>
                {
                    UpdateMeasureLocalization(_measures.Value.Get(measure.UniqueName), measure);
                });
            }
        }

        private static void UpdateMeasureLocalization(IPelvazoMeasure? existingMeasure, IPelvazoMeasure localizedMeasure)
        {
            if (existingMeasure == null)
            {
                return;
            }
            existingMeasure.Caption = localizedMeasure.Caption; // reset caption in case it has been localized
            existingMeasure.Description = localizedMeasure.Description;
        }

        public IPelvazoMeasureGroup? GetMeasureGroup(string uniqueName)
        {
            if (uniqueName.IsNullOrEmpty())
            {
                return null;
            }
            // Each group is fetched once per unique name, and its caption and description are
            // refreshed when it is not localized.
            var result = _measureGroups.GetOrAdd(uniqueName, key => new SafeLazy<IPelvazoMeasureGroup?>(() => _adomdDataManager.GetMeasureGroup(key))).Value;

            if (result != null && !result.LocalizedForCurrentCulture)
            {
                var localized = _adomdDataManager.GetMeasureGroup(result.UniqueName);
                result.Caption = localized.Caption;
                result.Description = localized.Description;
            }
            return result;
        }

        #endregion

        #region Named Sets

        private readonly ConcurrentDictionary<string, SafeLazy<IPelvazoNamedSet?>> _namedSets = new ConcurrentDictionary<string, SafeLazy<IPelvazoNamedSet?>>();
        private readonly ConcurrentDictionary<string, SafeLazy<IReadOnlyList<IPelvazoNamedSet>>> _hierarchyNamedSets = new ConcurrentDictionary<string, SafeLazy<IReadOnlyList<IPelvazoNamedSet>>>();

        public IPelvazoNamedSet? GetNamedSet(string uniqueName)
        {
            if (uniqueName.IsNullOrEmpty())
            {
                return null;
            }
            // Each set is fetched once per unique name, and its caption and description are
            // refreshed when it is not localized.
            var result = _namedSets.GetOrAdd(uniqueName, key => new SafeLazy<IPelvazoNamedSet?>(() => _adomdDataManager.GetNamedSet(key))).Value;

            if (result != null && !result.LocalizedForCurrentCulture)
            {
                var localized = _adomdDataManager.GetNamedSet(result.UniqueName);
                result.Caption = localized.Caption;
                result.Description = localized.Description;
            }
            return result;
        }

        /// <summary>
        /// The per-hierarchy list is cached as first loaded. Entries that are not localized are
        /// replaced in the result by the object from GetNamedSet, while the list entries themselves
        /// stay unchanged.
        /// </summary>
        public IReadOnlyList<IPelvazoNamedSet> GetNamedSets(string hierarchyUniqueName)
        {
            if (hierarchyUniqueName.IsNullOrEmpty())
            {
                return Array.Empty<IPelvazoNamedSet>();
            }
            return _hierarchyNamedSets.GetOrAdd(hierarchyUniqueName, key => new SafeLazy<IReadOnlyList<IPelvazoNamedSet>>(() => _adomdDataManager.GetNamedSets(key).ToArray())).Value.Select(ns => ns.LocalizedForCurrentCulture ? ns : GetNamedSet(ns.UniqueName)!).ToArray();
        }

        #endregion

        #region Members

        private readonly ConcurrentDictionary<string, SafeLazy<IPelvazoMember?>> _fullyPopulatedMembers = new ConcurrentDictionary<string, SafeLazy<IPelvazoMember?>>();

        /// <summary>
        /// Fetches the extra properties of a member
        /// </summary>
        public IPelvazoMember? GetFullyPopulatedMember(string? uniqueName)
        {
            if (uniqueName == null)
            {
                return null;
            }
            // Built once per exact name, including a null result. The key is the raw name, while
            // GetMember strips any duplicate marker.
            return _fullyPopulatedMembers.GetOrAdd(uniqueName, key => new SafeLazy<IPelvazoMember?>(() => PopulateMember(key))).Value;
        }

        /// <summary>
        /// Writes the server's non-null property values into the Properties of the shared cached
        /// member, so every holder of that member sees them.
        /// </summary>
        private IPelvazoMember? PopulateMember(string uniqueName)
        {
            var member = GetMember(uniqueName);
            if (member == null)
            {
                return null;
            }
            _adomdDataManager.GetMemberPropertyValues(member.UniqueName).Where(p => p.Value != null).ForEach(p => member.Properties[p.Key] = p.Value!);
            return member;
        }

        /// <summary>
        /// Fills IsLeaf and ChildCount on the cached member the first time, using one GetIsLeaf
        /// call; a member that cannot be found is treated as a leaf.
        /// </summary>
        public bool IsLeaf(string memberUniqueName)
        {
            var member = GetMember(memberUniqueName);
            if (member != null)
            {
                if (member.IsLeaf == null)
                {
                    var isLeafResult = _adomdDataManager.GetIsLeaf(member.UniqueName);
                    member.ChildCount = isLeafResult.ChildCount;
                    member.IsLeaf = isLeafResult.IsLeaf;
                }
                return member.IsLeaf.GetValueOrDefault();
            }
            return true; // assume
        }

        /// <summary>
        /// Server members by unique name without the duplicate marker, plus anything added through
        /// SetMember.
        /// </summary>
        private readonly ConcurrentDictionary<string, IPelvazoMember> _members = new ConcurrentDictionary<string, IPelvazoMember>();

        /// <summary>
        /// Reads the caches only and never queries the server.
        /// </summary>
        public bool HasMember(string memberUniqueName) => (_members.TryGetValue(memberUniqueName, out var member) && member != null) || _pelvazoMemberCache.GetMember(memberUniqueName) != null;

        public IPelvazoMember? GetMember(string memberUniqueName)
        {
            // Names holding the Pelvazo token belong to members built by the application and are
            // never looked up on the server.
            if (memberUniqueName.IsNullOrEmpty() || memberUniqueName.Contains(QueryConstants.PelvazoToken))
            {
                return null;
            }
            // The marker is stripped only after the token test, so both the short-term cache and
            // _members use plain names.
            memberUniqueName = AbstractPelvazoCellSetFactory.StripDuplicateMarker(memberUniqueName);
            // Looks up the short-term cache first, then _members, and asks the server only when
            // both miss; a fetched member stays cached for the life of the instance.
            var result = (_pelvazoMemberCache.GetMember(memberUniqueName) ?? 
                _members.GetOrAdd(memberUniqueName, key => (PelvazoMember)_adomdDataManager.GetMember(key)!));

            if (result != null && !result.LocalizedForCurrentCulture)
            {
                // Item1 is used as the caption and Item2 as the description; a null result leaves
                // the member unchanged.
                var localized = _adomdDataManager.GetMemberCaptionAndDescription(memberUniqueName);
                if (localized != null)
                {
                    result.Caption = localized.Item1;
                    result.Description = localized.Item2;
                }
            }
            return result;
        }

        /// <summary>
        /// TryAdd keeps an entry that already exists, so this never replaces a member.
        /// </summary>
        public void SetMember(string analysisServicesUniqueName, IPelvazoMember member)
        {
            _members.TryAdd(analysisServicesUniqueName, member);
        }

        private readonly ConcurrentDictionary<string, string?> _hierarchyAllMembers = new ConcurrentDictionary<string, string?>();

        /// <summary>
        /// Null results are cached too. This plain GetOrAdd has no SafeLazy, so concurrent first
        /// calls may each run the AMO query.
        /// </summary>
        public string? GetAllMemberUniqueName(string hierarchyUniqueName)
        {
            return _hierarchyAllMembers.GetOrAdd(hierarchyUniqueName, key => _amoDataManager.GetAllMemberUniqueName(key));
        }

        #endregion

        #region Member Properties

        private readonly ConcurrentDictionary<string, IReadOnlyList<IPelvazoMemberProperty>> _memberProperties = new ConcurrentDictionary<string, IReadOnlyList<IPelvazoMemberProperty>>();

        /// <summary>
        /// Matches PropertyName with ordinal, case-sensitive equality and returns null when no
        /// property matches.
        /// </summary>
        public IPelvazoMemberProperty? GetMemberProperty(string? levelUniqueName, string propertyName)
        {
            return GetLevelMemberProperties(levelUniqueName).FirstOrDefault(p => p.PropertyName == propertyName);
        }

        /// <summary>
        /// Uses a new ADOMD manager from the factory rather than _adomdDataManager. Whether to
        /// localize is judged from the first property only. The refetch is indexed by PropertyName,
        /// so a duplicate name makes ToDictionary throw and a property missing from the refetch
        /// makes the indexer throw.
        /// </summary>
        public IReadOnlyList<IPelvazoMemberProperty> GetLevelMemberProperties(string? levelUniqueName)
        {
            if (levelUniqueName == null)
            {
                return Array.Empty<IPelvazoMemberProperty>();
            }
            var result = _memberProperties.GetOrAdd(levelUniqueName, key => StaticAdomdDataManagerFactory.CreateAdomdDataManager(_connectionInfo).GetMemberProperties(key).ToArray());
            if (result.Any() && !result.First().LocalizedForCurrentCulture)
            {
                var localizedMemberProperties = StaticAdomdDataManagerFactory.CreateAdomdDataManager(_connectionInfo).GetMemberProperties(levelUniqueName).ToDictionary(mp => mp.PropertyName);
                result.ForEach(mp =>
                {
                    mp.Caption = localizedMemberProperties[mp.PropertyName].Caption;
                    mp.Description = localizedMemberProperties[mp.PropertyName].Description;
                });
            }
            return result;
        }

        #endregion


        public string? GetHierarchyLevelByAttributeType(string hierarchyUniqueName, TimeAttributeType attributeType)
        {
            if (hierarchyUniqueName.IsNullOrEmpty())
            {
                return null;
            }
            // For example, hierarchy [Date].[Calendar] with Days gives the key
            // "[Date].[Calendar]_Days".
            string valueKey = $"{hierarchyUniqueName}_{attributeType}";  // can't use a tuple because it is a sorted dictionary
            bool found;
            string? value;
            using (PelvazoLock.Lock(_hierarchyLevelAttributeTypes))
            {
                found = _hierarchyLevelAttributeTypes.TryGetValue(valueKey, out value);
            }
            if (!found)
            {
                using (PelvazoLock.Lock(_hierarchyLevelAttributeTypes))
                {
                    // Checked again because another thread may have stored the value between the
                    // two locks; null results are stored as well.
                    if (!_hierarchyLevelAttributeTypes.TryGetValue(valueKey, out value))
                    {
                        // The dictionary is written only under this lock; the first lookup above
                        // reads it under the same lock.
                        return _hierarchyLevelAttributeTypes[valueKey] = _amoDataManager.GetHierarchyLevelForTimeAttributeType(hierarchyUniqueName, attributeType);
                    }
                }
            }
            return value;
        }

        #region Backend Identifiers

        /// <summary>
        /// Cached levels per hierarchy and time attribute type, guarded by locking the dictionary
        /// itself in GetHierarchyLevelByAttributeType.
        /// </summary>
        private readonly SortedDictionary<string, string> _hierarchyLevelAttributeTypes = new SortedDictionary<string, string>();

        private IReadOnlyDictionary<string, IReadOnlyList<string>>? _measureGroupRelationships;
        private readonly object _measureGroupRelationshipsMutex = new object();

        /// <summary>
        /// Loaded once with a double-checked lock; if the AMO call returns null, the next call
        /// tries again.
        /// </summary>
        public IReadOnlyDictionary<string, IReadOnlyList<string>> GetMeasureGroupRelationships()
        {
            if (_measureGroupRelationships == null)
            {
                using (PelvazoLock.Lock(_measureGroupRelationshipsMutex))
                {
                    if (_measureGroupRelationships == null)
                    {
                        _measureGroupRelationships = _amoDataManager.FetchMeasureGroupRelationships();
                    }
                }
            }
            return _measureGroupRelationships;
        }

        private IReadOnlyDictionary<string, string>? _dimensionIds;
        private readonly object _dimensionIdsMutex = new object();

        /// <summary>
        /// Loaded once with the same double-checked pattern as the measure group relationships.
        /// </summary>
        public IReadOnlyDictionary<string, string> GetAllDimensionIds()
        {
            if (_dimensionIds == null)
            {
                using (PelvazoLock.Lock(_dimensionIdsMutex))
                {
                    if (_dimensionIds == null)
                    {
                        _dimensionIds = _amoDataManager.FetchAllDimensionIds();
                    }
                }
            }
            return _dimensionIds;
        }

        private readonly ConcurrentDictionary<string, SafeLazy<IReadOnlyList<string>>> _measureGroupKeyAttributes = new ConcurrentDictionary<string, SafeLazy<IReadOnlyList<string>>>();

        /// <summary>
        /// A null id throws ArgumentNullException. Otherwise the key attributes of the measure
        /// group are fetched once per id and kept as an array.
        /// </summary>
        public IReadOnlyList<string> GetMeasureGroupRelationships(string measureGroupId)
        {
            if (measureGroupId == null)
            {
                throw new ArgumentNullException(nameof(measureGroupId));
            }
            return _measureGroupKeyAttributes.GetOrAdd(measureGroupId, (key) => new SafeLazy<IReadOnlyList<string>>(() => _amoDataManager.FetchMeasureGroupKeyAttributes(key).ToArray())).Value;
        }

        private readonly ConcurrentDictionary<string, SafeLazy<string>> _dimensionKeyAttributes = new ConcurrentDictionary<string, SafeLazy<string>>();

        /// <summary>
        /// A null name throws ArgumentNullException; otherwise the key attribute is fetched once
        /// per dimension unique name.
        /// </summary>
        public string GetDimensionKeyAttribute(string dimensionUniqueName)
        {
            if (dimensionUniqueName == null)
            {
                throw new ArgumentNullException(nameof(dimensionUniqueName));
            }
            return _dimensionKeyAttributes.GetOrAdd(dimensionUniqueName, _ => new SafeLazy<string>(() => _amoDataManager.GetDimensionKeyAttribute(dimensionUniqueName))).Value;
        }
        #endregion

        /// <summary>
        /// Per dimension unique name, a dictionary of link annotations keyed by hierarchy Name.
        /// </summary>
        private readonly ConcurrentDictionary<string, SafeLazy<IReadOnlyDictionary<string, LinkAttributeAnnotation>>> _dimensionLinkTemplates = new ConcurrentDictionary<string, SafeLazy<IReadOnlyDictionary<string, LinkAttributeAnnotation>>>();

        /// <summary>
        /// Resolves the hierarchy, then its dimension, and loads the dimension's annotations once
        /// through a new AMO manager, asking by the dimension's Name. Null is returned when the
        /// hierarchy, the dimension or the annotation is missing.
        /// </summary>
        public LinkAttributeAnnotation? GetLinkAttributeAnnotation(string hierarchyUniqueName)
        {
            var hierarchy = GetHierarchy(hierarchyUniqueName);
            if (hierarchy == null)
            {
                return null;
            }
            var dimension = GetDimension(hierarchy.DimensionUniqueName);
            if (dimension == null)
            {
                return null;
            }
            return _dimensionLinkTemplates.GetOrAdd(dimension.UniqueName, _ => new SafeLazy<IReadOnlyDictionary<string, LinkAttributeAnnotation>>(() => AmoDataManagerFactory.CreateAmoDataManager(_connectionInfo).GetLinkAttributeAnnotation(dimension.Name))).Value.TryGetValue(hierarchy.Name, out var result) ? result : null;
        }

        #region Members For Dates

        /// <summary>
        /// Keyed by level and the date part of the time, so calls on the same day share one entry
        /// whatever the time of day.
        /// </summary>
        private readonly ConcurrentDictionary<Tuple<IPelvazoLevel, DateTime>, SafeLazy<IPelvazoMember?>> _membersForDates = new ConcurrentDictionary<Tuple<IPelvazoLevel, DateTime>, SafeLazy<IPelvazoMember?>>();

        public IPelvazoMember? GetMemberForDate(IPelvazoLevel level, DateTime date)
        {
            return _membersForDates.GetOrAdd(System.Tuple.Create(level, date.Date), _ => new SafeLazy<IPelvazoMember?>(() => FetchMemberForDate(level, date))).Value;
        }

        /// <summary>
        /// Finds the Days level, either the given level or the days level of its dimension, builds
        /// the member key from the formatted date, and loads that day member. For a non-day level,
        /// the server is then asked for the member of the requested level that relates to the day.
        /// A missing level, a format error or no member gives null.
        /// </summary>
        private IPelvazoMember? FetchMemberForDate(IPelvazoLevel level, DateTime date)
        {
            var backendLevel = level.TimeAttributeType == TimeAttributeType.Days ? level : DateLevelForDimension(level.DimensionUniqueName);
            var formattedDate = FormatDate(date);
            if (backendLevel == null || formattedDate == null)
            {
                return null;
            }
            // member key = [Date].[Calendar YQMD].[Days].&[20190404]
            var backendKey = backendLevel.UniqueName + ".&[" + formattedDate + "]";
            var member = GetMember(backendKey);
            if (member != null)
            {
                if (!backendLevel.Equals(level))
                {
                    return _adomdDataManager.GetMemberForDate(level.UniqueName, member.UniqueName);
                }
                return member;
            }
            return null;
        }

        private string? FormatDate(DateTime date)
        {
            try
            {
                // Formats come from the cube configuration when the connection provides one,
                // otherwise from NullConfiguredCube.Instance.
                var dimensionKeyFormatProvider = new DateDimensionKeyFormatProvider((_connectionInfo as ICubeConnectionInfoWithConfiguration)?.CubeConfiguration ?? NullConfiguredCube.Instance);
                var dateFormat = StorageEngine == Tabular ? dimensionKeyFormatProvider.TabularDateFormat : dimensionKeyFormatProvider.LegacyDateFormat;
                // Uses the invariant culture so the key text does not depend on the user's
                // culture; an invalid format string raises FormatException, which becomes null.
                return date.ToString(dateFormat, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        public void AddShortTermMember(IPelvazoMember member) => _pelvazoMemberCache.AddMember(member);

        /// <summary>
        /// Tries the default hierarchy first, then every hierarchy of the dimension in server
        /// order, and returns the first Days level found; an unknown dimension or one without days
        /// gives null.
        /// </summary>
        private IPelvazoLevel? DateLevelForDimension(string dimensionUniqueName)
        {
            var dimension = GetDimension(dimensionUniqueName);
            if (dimension == null)
            {
                return null;
            }

            return dimension.DefaultHierarchy.ToEnumerable()
                .Concat((GetHierarchies(dimensionUniqueName)))
                .Select(h => GetLevel(h, TimeAttributeType.Days)).NotNull().FirstOrDefault();
        }
        #endregion
    }
}
