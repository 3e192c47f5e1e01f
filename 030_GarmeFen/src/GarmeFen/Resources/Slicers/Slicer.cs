/*
 * Keeps, for each connection key, a slicer query of available sets, plus a list of slice groups
 * built from those sets, and serializes both with the resource. Slice groups come from the query's
 * layer sets grouped by dimensionality. A SliceGroupEvaluator fills each group using filters taken
 * from the sets that come before that group's sets in the query. Every query stored in the
 * dictionary, whether assigned through the property or created on demand, gets a
 * PassThroughFilterProvider built on this slicer. Most group changes replace the whole list
 * through the SliceGroups setter, and clean-up, key renaming, schema-object and reference walks
 * cover both the queries and the groups that carry a connection key.
 */
using Autofac.AttributeExtensions;
using Destructurama.Attributed;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Attributes;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Uniques;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Query.Filters;
using GarmeFen.Resources.Slicers;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Reflection;
using Pelvazo.Time;
using Pelvazo.Time.Formatting;
using Pelvazo.Utilities;
using ISet = Pelvazo.Query.QueryParts.ISet;

namespace GarmeFen.Resources.Slicers;

/// <summary>
/// A <see cref="IResource"/> for the <see cref="SlicerResource" />.
/// </summary>
[Serializable]
[ResourceTypeInfo(typeof(SlicerTypeInfo))]
[ResourceGranularity(ResourceGranularity.GrandAndIndividual)]
[DisplayTargets(DisplayTarget.Server)]
public class Slicer : OlapResource, IQueryPartContainer, ISchemaObjectContainer, IReferencesContainer, IHasCubeConnections, IFilterable, IUsesConnectionKeys, INotifyOnExport
{


    public SerializableDictionary<Guid, int> PlaceholderSizes { get; set; }


    /// <summary>
    /// Backing store for AvailableSetQueries; the property setter attaches the pass-through
    /// provider to each query assigned here.
    /// </summary>
    SerializableDictionary<ConnectionKey, SlicerQuery> _availableSetQueries;
    public SerializableDictionary<ConnectionKey, SlicerQuery> AvailableSetQueries
    {
        get => _availableSetQueries; set
        {
            _availableSetQueries = value;
            // Runs for every assignment, including deserialization, so queries loaded from XML get
            // the provider just as on-demand ones do in GetAvailableSetQuery.
            _availableSetQueries.ForEach(q => q.Value.ExternalFilterProviders.Add(new PassThroughFilterProvider(this)));
        }
    }


    [XmlElement("SliceGroups")]
    public SerializableUnknownTypeList<SliceGroup> SerializedSliceGroups { get; set; }

    /// <summary>
    /// Not serialized itself; it reads and writes SerializedSliceGroups, and the setter copies any
    /// sequence (such as a LINQ ToList result) into a new serializable list.
    /// </summary>
    [XmlIgnore]
    public IReadOnlyList<SliceGroup> SliceGroups
    {
        get => SerializedSliceGroups;
        set => SerializedSliceGroups = new SerializableUnknownTypeList<SliceGroup>(value);
    }

    /// <summary>
    /// With a null key this returns a fresh query that is not stored. With an unknown key it
    /// creates a query, adds the provider and stores it, so later calls for that key return the
    /// same instance.
    /// </summary>
    public SlicerQuery GetAvailableSetQuery([CanBeNull] ConnectionKey connectionKey)
    {
        if (connectionKey is null)
            return new SlicerQuery();
        var query = AvailableSetQueries.Get(connectionKey);
        if (query is null)
        {
            query = new SlicerQuery();
            query.ExternalFilterProviders.Add(new PassThroughFilterProvider(this));
            AvailableSetQueries[connectionKey] = query;
        }

        return query;
    }

    /// <summary>
    /// Exposed through FilterProviders, which is XmlIgnore, so these providers are never
    /// serialized.
    /// </summary>
    private readonly List<IFilterProvider> _filterProviders = new List<IFilterProvider>();




    #region Construction
    public Slicer()
    {
        PlaceholderSizes = new();
        // Goes through the property setter; the dictionary is empty, so no providers are added
        // yet.
        AvailableSetQueries = new();
        SliceGroups = new SerializableUnknownTypeList<SliceGroup>();
    }
    #endregion


    #region Upgrading
    /// <summary>
    /// Stored versions below 1 trigger the one-time upgrade in DeferredUpgrade.
    /// </summary>
    protected override int LatestDeferredUpgradeVersion => 1;
    public override void DeferredUpgrade()
    {
        // Only the resource's own Connection is offered to the upgrade.
        DeferredUpgrade(() => Connection.ToEnumerable());
    }

    public void DeferredUpgrade(Func<IEnumerable<ICubeConnectionInfo>> getConnections)
    {
        if (DeferredUpgradeVersion < LatestDeferredUpgradeVersion)
        {
            // Only connections that can be queried yield cube definitions; if none can, the
            // upgrade is skipped and the compatibility routine is not called.
            var cubeDefs = getConnections()
                .Where(c => c.CanQuery())
                .Select(c => CubeDefinitionFactory.GetCubeDef(c))
                .ToList();
            if (cubeDefs.Any())
            {
                SlicerBackwardsCompatibility.DeferredUpgrade(this, cubeDefs);
            }
        }
    }
    #endregion


    #region SliceGroup Operations and Data Source
    /// <summary>
    /// Finds the group by cube definition and dimensionality, then swaps in its populated copy.
    /// </summary>
    public void PopulateSliceGroup(ICubeConnectionInfo connection, Dimensionality dimensionality)
    {
        PopulateSliceGroup(connection, SliceGroups.GetSliceGroup(CubeDefinitionFactory.GetCubeDef(connection), dimensionality));
    }

    void PopulateSliceGroup(ICubeConnectionInfo connection, SliceGroup unpopulatedGroup)
    {
        var populatedGroup = GetPopulatedSliceGroup(connection, unpopulatedGroup);
        // Matches by reference, so only that exact instance is replaced and every other group
        // keeps its position.
        SliceGroups = SliceGroups.Select(g => g == unpopulatedGroup ? populatedGroup : g).ToList();
    }

    SliceGroup GetPopulatedSliceGroup(ICubeConnectionInfo connection, SliceGroup unpopulatedGroup)
    {
        var sliceGroupEvaluator = BuildSliceGroupEvaluator(connection);
        // Filters come from sets earlier in the layer order, so the populated members reflect the
        // selections of upstream groups.
        var precedingSliceGroupFilters = PrecedingSliceGroupFilters(connection, unpopulatedGroup.Dimensionality);
        var populatedGroup = sliceGroupEvaluator.GetGroupResult(unpopulatedGroup.Dimensionality, unpopulatedGroup, precedingSliceGroupFilters, true);
        return populatedGroup;
    }

    /// <summary>
    /// Same pipeline as population but restricted by searchText; the filtered result replaces the
    /// original group in the list and is returned.
    /// </summary>
    public SliceGroup Search(ICubeConnectionInfo connection, SliceGroup unfilteredGroup, string searchText)
    {
        var sliceGroupEvaluator = BuildSliceGroupEvaluator(connection);
        var precedingSliceGroupFilters = PrecedingSliceGroupFilters(connection, unfilteredGroup.Dimensionality);
        var filteredSliceGroup = sliceGroupEvaluator.GetSearchResult(unfilteredGroup.Dimensionality, unfilteredGroup, precedingSliceGroupFilters, searchText);
        SliceGroups = SliceGroups.Select(g => g == unfilteredGroup ? filteredSliceGroup : g).ToList();
        return filteredSliceGroup;
    }

    SliceGroupEvaluator BuildSliceGroupEvaluator(ICubeConnectionInfo connection)
    {
        var cubeDef = CubeDefinitionFactory.GetCubeDef(connection);
        // A new evaluator is built on each call, sharing one cube definition between the factory
        // and the evaluator.
        return new SliceGroupEvaluator(CreateSliceGroupQueryEvaluator(connection), SliceGroupFactory(cubeDef), cubeDef, GetAvailableSetQuery(connection.Key()));
    }

    internal SliceGroupQueryEvaluator CreateSliceGroupQueryEvaluator(ICubeConnectionInfo connection)
    {
        // The member limit is read from the current application settings each time an evaluator is
        // created.
        return new SliceGroupQueryEvaluator(connection, GetAvailableSetQuery(connection.Key()), new PassThroughFilterProvider(this), ApplicationSettings.Current.SlicerComboBoxLimit);
    }



    /// <summary>
    /// With an empty connection list every query and every group is dropped.
    /// </summary>
    public void CleanUp(IEnumerable<ICubeConnectionInfo> connections)
    {
        // Extracts the queries whose key matches none of the given connections.
        AvailableSetQueries.Extract(q => connections.None(c => q.Key.Equals(c.Key())));
        SliceGroups = SliceGroups.Where(g => connections.Any(c => g.ConnectionKey.Equals(c.Key()))).ToList();
    }


    /// <summary>
    /// Rejects a null connection, a null or empty dimensionality, and a dimensionality that has no
    /// existing group.
    /// </summary>
    public SliceGroup ChangeSliceGroupType(ICubeConnectionInfo connection, IReadOnlyList<string> dimensionality, SliceGroupTypes newType)
    {
        if (connection is null) throw new ArgumentNullException(nameof(connection));
        if (dimensionality is null) throw new ArgumentNullException(nameof(dimensionality));
        if (dimensionality.None()) throw new ArgumentException("empty dimensionality", nameof(dimensionality));

        var cubeDef = CubeDefinitionFactory.GetCubeDef(connection);

        var oldGroup = SliceGroups.GetSliceGroup(cubeDef, dimensionality);
        if (oldGroup is null)
            throw new InvalidOperationException("Couldn't find slice group to change type.");

        // The new group keeps the old available slices, label and description but starts with an
        // empty selection set.
        var newGroup = SliceGroupFactory(cubeDef).CreateSliceGroup(newType, new Dimensionality(dimensionality), oldGroup.AvailableSlices, Array.Empty<IEnumerable<PelvazoTuple>>(), oldGroup.Label, oldGroup.Description);
        // The callback populates the new group later through the evaluator, with the preceding
        // groups' filters.
        newGroup.ResetSelections(() => GetPopulatedSliceGroup(connection, newGroup));
        // Replaces by Id rather than by reference, unlike PopulateSliceGroup and Search.
        SliceGroups = SliceGroups.Select(g => g.Id == oldGroup.Id ? newGroup : g).ToList();
        newGroup.NewSelections = true;
        return newGroup;
    }

    public SliceGroup UpdateSliceGroupLabelAndDescription(ICubeConnectionInfo connection, IReadOnlyList<string> dimensionality, string newLabel, string newDescription)
    {
        var cubeDef = CubeDefinitionFactory.GetCubeDef(connection);

        // Edits the found group in place; the list itself is not replaced.
        var group = SliceGroups.GetSliceGroup(cubeDef, dimensionality);
        group.Label = newLabel;
        group.Description = newDescription;
        return group;
    }

    static SliceGroupFactory SliceGroupFactory(ICubeDefinition cubeDef)
    {
        return new SliceGroupFactory(cubeDef);
    }

    public SliceGroupTypes GetSliceGroupType(ICubeDefinition cubeDef, IEnumerable<string> dimensionality)
    {
        // Returns None when no group matches the cube and dimensionality.
        return SliceGroups.GetSliceGroup(cubeDef, dimensionality)?.SliceGroupType ?? SliceGroupTypes.None;
    }

    /// <summary>
    /// Flattens every connection's query parts, tagging each with its connection key.
    /// </summary>
    public IEnumerable<ConnectionQueryPart> ConnectionKeyedTopLevelQueryParts => AvailableSetQueries
        .SelectMany(asq => ConnectionQueryPart.CreateMany(asq.Key, asq.Value.QueryParts));
    #endregion


    #region Serialization   
    /// <summary>
    /// Query-derived objects come first, followed by the schema objects of the groups on the same
    /// connection.
    /// </summary>
    public IEnumerable<IRemappableSchemaObject> GetSchemaObjects(ConnectionKey connectionKey, IRemappableSchemaObjectFactory schemaObjectFactory)
    {
        return QuerySchemaObjects(connectionKey, schemaObjectFactory)
            .Concat(NonQuerySchemaObjects(connectionKey));
    }

    IEnumerable<IRemappableSchemaObject> QuerySchemaObjects(ConnectionKey connectionKey, IRemappableSchemaObjectFactory schemaObjectFactory)
    {
        var asq = AvailableSetQueries[connectionKey];
        // A missing query for the key yields no query schema objects.
        if (asq is null)
            return Array.Empty<IRemappableSchemaObject>();
        return CoreRemappableSchemaObjectGenerator.GetSchemaObjects(asq.QueryParts, schemaObjectFactory);
    }

    IEnumerable<IRemappableSchemaObject> NonQuerySchemaObjects(ConnectionKey connectionKey)
    {
        return SliceGroups
            .Where(g => g.ConnectionKey.Equals(connectionKey))
            .SelectMany(g => g.SchemaObjects);
    }


    #endregion


    #region Query
    /// <summary>
    /// Delegates to the per-connection refresh using only the connection.
    /// </summary>
    public void PopulateDimensionality(ICubeConnectionInfo cubeConnectionInfo, IDimensionalityCalculator dimensionalityCalculator)
    {
        PopulateDimensionalityForConnections(cubeConnectionInfo);
    }

    public void PopulateDimensionalityForConnections(ICubeConnectionInfo connection)
    {
        // Uses Get rather than GetAvailableSetQuery, so no query is created; without a stored
        // query nothing is refreshed.
        var query = AvailableSetQueries.Get(connection.Key());
        if (query is not null)
        {
            var calculator = new Pelvazo.Olap.Query.DimensionalityCalculator(connection, query, false);
            query.RefreshDimensionality(calculator);
        }
    }
    #endregion


    #region Remapping
    /// <summary>
    /// Combines references from every connection's query parts with each group's query-part
    /// identifiers.
    /// </summary>
    public IEnumerable<IRemappableReference> RemappableReferences =>
        QueryPartReferenceGenerator.GetQueryPartReferences(ConnectionKeyedTopLevelQueryParts)
        .Concat(SliceGroups.SelectMany(group => group.QueryPartIdentifiers));
    #endregion



    [XmlIgnore]
    public List<IFilterProvider> FilterProviders => _filterProviders;


    #region IHasResourceReferences Members

    public override IReadOnlyList<IResourceReference> GetRequiredResourceReferences()
    {
        // Adds each query's and each group's references to the base list and materializes them
        // into an array.
        return base.GetRequiredResourceReferences()
            .Concat(AvailableSetQueries.Values
                .SelectMany(slicerQuery => slicerQuery.GetResourceReferences()))
            .Concat(SliceGroups
                .SelectMany(g => g.GetResourceReferences()))
            .ToArray();
    }
    #endregion


    /// <summary>
    /// Lists only keys that have a stored query; slice groups are not consulted.
    /// </summary>
    public IEnumerable<ConnectionKey> ConnectionKeys => AvailableSetQueries.Keys;

    /// <summary>
    /// Renames the key in the query dictionary and on every group that used the old key, so both
    /// stay aligned.
    /// </summary>
    public void UpdateConnectionCatalogs(ConnectionKey oldKey, ConnectionKey newKey)
    {
        DataSourceMapper.UpdateConnectionDictionary(AvailableSetQueries, oldKey, newKey);
        SliceGroups.Where(sg => sg.ConnectionKey.Equals(oldKey)).ForEach(sg => sg.ConnectionKey = newKey);
    }

    public SetList PrecedingSliceGroupFilters(ICubeConnectionInfo connection, Dimensionality sliceGroupDimensionality)
    {
        var availableSetQuery = GetAvailableSetQuery(connection.Key());
        // Takes sets in layer order up to, but not including, the first set whose dimensionality
        // equals the group's hierarchies. For sets A, B and C with the group on B, only A is
        // taken; if none matches, all sets are taken.
        var precedingSets = availableSetQuery.Layers.Sets.TakeWhile(s => !s.Dimensionality.SequenceEqual(sliceGroupDimensionality.HierarchyUniqueNames));
        // Each filter's sets are wrapped as a subcube filter before being passed to evaluation.
        return new SetList(SlicerFilterProvider.SliceGroupFilters(this, availableSetQuery, connection, precedingSets).Select(f => SystemTemplate.SubCubeFilter(f.Sets)));
    }

    public void UpdateAvailableSliceGroups(IReadOnlyCollection<ICubeConnectionInfo> connections)
    {
        // Rebuilds the whole list; groups for connections not passed in are discarded.
        SliceGroups = connections.SelectMany(AvailableSliceGroupsForConnection).ToList();
    }


    IEnumerable<SliceGroup> AvailableSliceGroupsForConnection(ICubeConnectionInfo connection)
    {
        // Sub-cube filter sets are excluded, and each distinct dimensionality among the rest
        // yields exactly one group.
        return GetAvailableSetQuery(connection.Key()).Layers.Sets
            .Where(s => !s.IsSubCubeFilter())
            .GroupByDimensionality()
            .Select(sets => ExistingSliceGroupWithAppropriateType(connection, sets) ?? CreateEmptySliceGroup(connection, sets));
    }

    SliceGroup ExistingSliceGroupWithAppropriateType(ICubeConnectionInfo connection, IGrouping<IEnumerable<string>, ISet> sets)
    {
        var cubeDef = CubeDefinitionFactory.GetCubeDef(connection);
        var group = SliceGroups.GetSliceGroup(cubeDef, sets.Key);
        // An existing group is kept only while its type is still among the types available for
        // these sets; otherwise null lets a new empty group take its place.
        if (group is null || !SliceGroupTypeChooser.AvailableSliceGroupTypes(this, cubeDef, group.Dimensionality, sets).HasFlag(group.SliceGroupType))
            return null; // Incorrect fill.  Let it rebuild

        return group;
    }

    SliceGroup CreateEmptySliceGroup(ICubeConnectionInfo connection, IEnumerable<ISet> sets)
    {
        // New groups start with type None and are filled later through the reset callback.
        var emptySliceGroup = SliceGroupFactory(CubeDefinitionFactory.GetCubeDef(connection)).CreateEmptySliceGroup(sets, SliceGroupTypes.None);
        emptySliceGroup.ResetSelections(() => GetPopulatedSliceGroup(connection, emptySliceGroup));
        return emptySliceGroup;
    }

    public override void OnExport()
    {
        base.OnExport();
        // Runs after the base export so connection key captions are refreshed on the exported
        // resource.
        this.UpdateConnectionKeyCaptions();
    }
}
