/*
 * A cube definition with no cube data behind it. Most lookups return null, false or an empty
 * collection, and SetMember and AddShortTermMember keep nothing. Only ConnectionKey and
 * StorageEngine read the optional connection info; the other members ignore it.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.Connections;

namespace Pelvazo.Query.CubeModel;

public class NullCubeDefinition: ICubeDefinition
{
    /// <summary>
    /// May be null; only ConnectionKey and StorageEngine consult it.
    /// </summary>
    private readonly ICubeConnectionInfo? connectionInfo;

    public NullCubeDefinition(ICubeConnectionInfo? connectionInfo) => this.connectionInfo = connectionInfo;

    public string                           Name                        => string.Empty;
    /// <summary>
    /// Without connection info, or when Key() gives null, a key made of empty strings is built, so
    /// this property never returns null.
    /// </summary>
    public ConnectionKey?                   ConnectionKey               => connectionInfo?.Key() ?? new(string.Empty, string.Empty, string.Empty, new(string.Empty));
    /// <summary>
    /// Today's date at midnight, local time, read again on each access, so the value changes from
    /// one day to the next.
    /// </summary>
    public DateTime                         LastUpdateTime              => DateTime.Today;
    /// <summary>
    /// A new 0.0 version object on each access.
    /// </summary>
    public Version                          Version                     => new(0, 0);
    /// <summary>
    /// Falls back to Ssas only when no connection info was passed.
    /// </summary>
    public StorageEngine                    StorageEngine               => connectionInfo?.StorageEngine ?? StorageEngine.Ssas;
    public IEnumerable<string>              AllHierarchies              => Array.Empty<string>();
    /// <summary>
    /// Returns null for every name; nothing is looked up.
    /// </summary>
    public IPelvazoDimension?                   GetDimension(string uniqueName)
    {
        return null;
    }
    
    public bool                             DimensionHasUnknownMember(string uniqueName) => false;
    /// <summary>
    /// Returns null whatever is passed; the sequence is never enumerated.
    /// </summary>
    public string?                          GetFirstNonMatchingHierarchy(IEnumerable<string> existingHierarchies)
    {
        return null;
    }

    public IEnumerable<IPelvazoDimension> Dimensions                  => Array.Empty<IPelvazoDimension>();
    public IPelvazoMeasure?               DefaultMeasure              => null;
    public string?                    DefaultMeasureName          => null;
    public string                     Caption                     => string.Empty;
    public string                     Description                 => string.Empty;
    public IReadOnlyCollection<IPelvazoMeasure>
                              Measures                    => Array.Empty<IPelvazoMeasure>();

    public IReadOnlyCollection<IPelvazoMeasure> GetMeasureGroupMeasures(string measureGroupName) => Array.Empty<IPelvazoMeasure>();

    public IPelvazoHierarchy? GetKeyAttribute(string uniqueName) => null;

    public IEnumerable<AttributeRelationshipChain> GetAttributeChains(string attributeUniqueName) => Array.Empty<AttributeRelationshipChain>();
    
    public IReadOnlyList<string>      GetHierarchies(string?      dimensionUniqueName) => Array.Empty<string>();
    public bool                       IsAttributeHierarchy(string? hierarchyUniqueName) => false;
    public bool                       IsTimeHierarchy(string?      hierarchyUniqueName) => false;
    public IPelvazoHierarchy?             GetHierarchy(string?         uniqueName) => null;
    public bool                       ExistsInCube(string?         uniqueName) => false;
    public IPelvazoLevel?                 GetLevel(string?             levelUniqueName) => null;
    public IPelvazoLevel?                 GetLevel(string?             hierarchyUniqueName, int number) => null;
    public IPelvazoLevel?                 GetLevel(string?             hierarchyUniqueName, TimeAttributeType attributeType) => null;
    public IEnumerable<IPelvazoLevel>     GetLevels(string?            hierarchyUniqueName) => Array.Empty<IPelvazoLevel>();
    public string?                    GetSourceAttributeForLevel(IPelvazoLevel level) => null;
    public IPelvazoMeasure?               GetMeasure(string? uniqueName) => null;
    public IPelvazoMeasureGroup?          GetMeasureGroup(string? uniqueName) => null;
    public IPelvazoNamedSet?              GetNamedSet(string? uniqueName) => null;
    public IReadOnlyList<IPelvazoNamedSet> GetNamedSets(string? hierarchyUniqueName) => Array.Empty<IPelvazoNamedSet>();
    public IPelvazoMember? GetFullyPopulatedMember(string? uniqueName) => null;
    /// <summary>
    /// IsLeaf answers true for every name while HasMember answers false, so the two never agree
    /// that a member exists with children.
    /// </summary>
    public bool        IsLeaf(string memberUniqueName)             => true;
    public bool        HasMember(string     memberUniqueName)           => false;
    public IPelvazoMember? GetMember(string     memberUniqueName) => null;

    public IPelvazoMemberProperty?               GetMemberProperty(string? levelUniqueName, string? propertyName) => null;

    public IReadOnlyList<IPelvazoMemberProperty> GetLevelMemberProperties(string? levelUniqueName) => Array.Empty<IPelvazoMemberProperty>();

    public string?                          GetHierarchyLevelByAttributeType(string? hierarchyUniqueName, TimeAttributeType attributeType) => null;
    /// <summary>
    /// A new empty dictionary on each call, so callers that add to a cast result affect nothing
    /// shared.
    /// </summary>
    public IReadOnlyDictionary<string, IReadOnlyList<string>>
                                            GetMeasureGroupRelationships() => new Dictionary<string, IReadOnlyList<string>>();

    public IReadOnlyList<string>            GetMeasureGroupRelationships(string measureGroupId) => Array.Empty<string>();
    public IReadOnlyDictionary<string, string> GetAllDimensionIds() => new Dictionary<string, string>();

    /// <summary>
    /// The member is discarded, so a later GetMember for the same name still returns null.
    /// </summary>
    public void SetMember(string analysisServicesUniqueName, IPelvazoMember member)
    {
        
    }

    public string?                    GetAllMemberUniqueName(string hierarchyUniqueName) => null;
    public string?                    DefaultTimeHierarchy => null;

    /// <summary>
    /// A new caption object over an empty string on each access.
    /// </summary>
    public LocalizableCubeString LocalizableCaption => new LocalizableCubeString(string.Empty);

    public string DatabaseCaption => string.Empty;

    /// <summary>
    /// Returns the given members unchanged and in order, copied into a new read-only list; no date
    /// data is added. Given members A and B, the result is [A, B].
    /// </summary>
    public IReadOnlyList<IPelvazoMember> DatePopulatedMembers(IEnumerable<IPelvazoMember> members)
    {
        var list = new List<IPelvazoMember>();
        // The input is enumerated once here; a null sequence makes AddRange throw.
        list.AddRange(members);
        return list.AsReadOnly();
    }

    public string? GetDimensionKeyAttribute(string dimensionUniqueName) => null;

    public IPelvazoMember? GetMemberForDate(IPelvazoLevel level, DateTime date) => null;

    /// <summary>
    /// Stores nothing; later lookups still return null.
    /// </summary>
    public void                               AddShortTermMember(IPelvazoMember member)
    {
    }
    public IReadOnlyList<string>              GetKeyAttributesForLevel(IPelvazoLevel level) => Array.Empty<string>();
    public IReadOnlyList<string>              GetKeyAttributesForAttribute(string attributeUniqueName) => Array.Empty<string>();
    public LinkAttributeAnnotation?           GetLinkAttributeAnnotation(string hierarchyUniqueName) => null;
}
