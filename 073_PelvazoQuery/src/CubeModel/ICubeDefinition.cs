using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Query.CubeModel
{
    /// <summary>
    /// Metadata for one cube: dimensions, hierarchies, levels, measures, named sets and members,
    /// all looked up by server unique name.
    /// </summary>
    public interface ICubeDefinition
    {
        /// <summary>
        /// datasource id predetermined when CubeDefinition is created
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Identifies the connection this definition was loaded from; schema object containers are
        /// also queried by this key.
        /// </summary>
        ConnectionKey ConnectionKey { get; }
        /// <summary>
        /// Time stamp of when the database was created on server
        /// </summary>
        DateTime LastUpdateTime { get; }

        Version Version { get; }

        StorageEngine StorageEngine { get; }

        /// <summary>
        /// Unique names of every hierarchy in the cube.
        /// </summary>
        IEnumerable<string> AllHierarchies { get; }

        IPelvazoDimension GetDimension(string uniqueName);

        /// <summary>
        /// Takes a dimension unique name.
        /// </summary>
        bool DimensionHasUnknownMember(string uniqueName);

        /// <summary>
        /// Returns a cube hierarchy that is not among the given unique names.
        /// </summary>
        string GetFirstNonMatchingHierarchy(IEnumerable<string> existingHierarchies);

        IEnumerable<IPelvazoDimension> Dimensions { get; }

        IPelvazoMeasure DefaultMeasure { get; }

        string DefaultMeasureName { get; }

        string Caption { get; }

        string Description { get; }

        /// <summary>
        /// Read-only, so callers cannot add measures through this view.
        /// </summary>
        IReadOnlyCollection<IPelvazoMeasure> Measures { get; }

        /// <summary>
        /// Takes a measure group name and returns only that group's measures.
        /// </summary>
        IReadOnlyCollection<IPelvazoMeasure> GetMeasureGroupMeasures(string measureGroupName);

        IPelvazoHierarchy GetKeyAttribute(string uniqueName);

        /// <summary>
        /// Takes the unique name of an attribute.
        /// </summary>
        IEnumerable<AttributeRelationshipChain> GetAttributeChains(string attributeUniqueName);

        IReadOnlyList<string> GetHierarchies(string dimensionUniqueName);

        bool IsAttributeHierarchy(string hierarchyUniqueName);

        bool IsTimeHierarchy(string hierarchyUniqueName);

        IPelvazoHierarchy GetHierarchy(string uniqueName);

        bool ExistsInCube(string uniqueName);

        IPelvazoLevel GetLevel(string levelUniqueName);

        /// <summary>
        /// The level is picked by its number within the hierarchy.
        /// </summary>
        IPelvazoLevel GetLevel(string hierarchyUniqueName, int number);

        /// <summary>
        /// The level is picked by time type, such as Months or Years.
        /// </summary>
        IPelvazoLevel GetLevel(string hierarchyUniqueName, TimeAttributeType attributeType);

        IEnumerable<IPelvazoLevel> GetLevels(string hierarchyUniqueName);

        string GetSourceAttributeForLevel(IPelvazoLevel level);

        IPelvazoMeasure GetMeasure(string uniqueName);

        IPelvazoMeasureGroup GetMeasureGroup(string uniqueName);

        IPelvazoNamedSet GetNamedSet(string uniqueName);

        IReadOnlyList<IPelvazoNamedSet> GetNamedSets(string hierarchyUniqueName);

        /// <summary>
        /// Gets a member either from the cache or fully from the server if not in the member cache
        /// </summary>
        IPelvazoMember GetFullyPopulatedMember(string uniqueName);

        /// <summary>
        /// Takes a member unique name, not a level or hierarchy name.
        /// </summary>
        bool IsLeaf(string memberUniqueName);

        bool HasMember(string memberUniqueName);

        IPelvazoMember GetMember(string memberUniqueName);

        IPelvazoMemberProperty GetMemberProperty(string levelUniqueName, string propertyName);

        IReadOnlyList<IPelvazoMemberProperty> GetLevelMemberProperties(string levelUniqueName);

        string GetHierarchyLevelByAttributeType(string hierarchyUniqueName, TimeAttributeType attributeType);

        /// <summary>
        /// Keys and values are the same as in the per-group overload below, given for every measure
        /// group at once.
        /// </summary>
        IReadOnlyDictionary<string, IReadOnlyList<string>> GetMeasureGroupRelationships();

        /// <summary>
        /// Returns a list of relationships the measure group has <br/>
        /// Key of list is the hierarchy unique name
        /// </summary>
        IReadOnlyList<string> GetMeasureGroupRelationships(string measureGroupId);

        /// <summary>
        /// Returns a dictionary of DimensionId to DimensionUniqueName <br/>
        /// Dimension Id is also the dimension's key attribute.
        /// </summary>
        IReadOnlyDictionary<string, string> GetAllDimensionIds();

        /// <summary>
        /// Stores a member under the Analysis Services unique name passed in, which may differ from
        /// the member's own unique name.
        /// </summary>
        void SetMember(string analysisServicesUniqueName, IPelvazoMember member);

        /// <summary>
        /// Given a hierarchy, returns the all member unique name.
        /// <br/>
        /// <br/>Ex [Time].[Attribute.[All].[All]
        /// </summary>
        string GetAllMemberUniqueName(string hierarchyUniqueName);

        string DefaultTimeHierarchy { get; }

        LocalizableCubeString LocalizableCaption { get; }

        string DatabaseCaption { get; }

        /// <summary>
        /// Possibly updates properties of the passed in members--determining LNum, Date, etc
        /// </summary>
        /// <param name="members">All members must be from the same dimension/hierarchy</param>
        IReadOnlyList<IPelvazoMember> DatePopulatedMembers(IEnumerable<IPelvazoMember> members);

        string GetDimensionKeyAttribute(string dimensionUniqueName);

        /// <summary>
        /// Finds the member of the given level that holds this date.
        /// </summary>
        IPelvazoMember GetMemberForDate(IPelvazoLevel level, DateTime date);

        /// <summary>
        /// Adds it to a short term lookup list.
        /// The list is purged when the lifetime scope where this item is created is disposing.
        /// </summary>
        void AddShortTermMember(IPelvazoMember member);

        /// <summary>
        /// A level may map to more than one key attribute, so a list is returned.
        /// </summary>
        IReadOnlyList<string> GetKeyAttributesForLevel(IPelvazoLevel level);

        IReadOnlyList<string> GetKeyAttributesForAttribute(string attributeUniqueName);

        /// <summary>
        /// Takes a hierarchy unique name.
        /// </summary>
        LinkAttributeAnnotation GetLinkAttributeAnnotation(string hierarchyUniqueName);
    }
}
