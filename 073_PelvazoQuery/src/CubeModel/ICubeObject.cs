using System;
using System.Collections.Generic;

namespace Pelvazo.Query.CubeModel
{
    /// <summary>
    /// Base for every schema object that has a caption and a description.
    /// </summary>
    public interface ICubeObject
    {
        /// <summary>
        /// A non unique name but human readable alias for this object
        /// </summary>
        string Caption { get; set; }

        /// <summary>
        /// Settable so that localized text can replace the server's text.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Whether localization was found and added to this Cube Object
        /// </summary>
        bool LocalizedForCurrentCulture { get; }
    }

    /// <summary>
    /// A cube object that is shown inside a display folder.
    /// </summary>
    public interface IDisplayedInFolder : ICubeObject
    {
        string DisplayFolderPath { get; }
    }

    /// <summary>
    /// Every cube object that is looked up by its server unique name derives from this.
    /// </summary>
    public interface IUniqueNameCubeObject : ICubeObject
    {
        /// <summary>
        /// In server's format: [dimensionName].[hierarchyName].[attribute].[key] etc.
        /// </summary>
        string UniqueName { get; set; }
    }

    /// <summary>
    /// A dimension, which has both a server name and a unique name.
    /// </summary>
    public interface IPelvazoDimension : IUniqueNameCubeObject, ICubeObject
    {
        /// <summary>
        /// The name as it exists on the server everything besides the brackets & periods
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Settable, unlike Name.
        /// </summary>
        string MasterName { get; set; }

        /// <summary>
        /// Unique name of the hierarchy that is used when none is given.
        /// </summary>
        string DefaultHierarchy { get; }

        string Type { get; }

        bool IsHidden { get; }
    }

    /// <summary>
    /// Lists levels through LevelCount and states what kind of hierarchy it is through
    /// HierarchyOrigin.
    /// </summary>
    public interface IPelvazoHierarchy : IUniqueNameCubeObject, ICubeObject, IDisplayedInFolder
    {
        string Name { get; }

        string DisplayFolder { get; }

        string DimensionUniqueName { get; }

        /// <summary>
        /// Never 0 for a named origin, because the enum starts at 1.
        /// </summary>
        PelvazoHierarchyOrigin HierarchyOrigin { get; }

        /// <summary>
        /// Unique name of the default member.
        /// </summary>
        string DefaultMember { get; }

        bool IsTimeDimension { get; }

        bool HasCustomRollup { get; }

        /// <summary>
        /// When false, there is no All level above the top real level.
        /// </summary>
        bool HasAllLevel { get; }

        string OrderByProperty { get; }

        string OrderByAttribute { get; }

        bool IsHidden { get; }

        /// <summary>
        /// The setter is kept only for XML serialization and should not be called from code.
        /// </summary>
        int LevelCount { get; [Pelvazo.Attributes.ForXmlSerializationOnly] set; }
    }

    public interface IPelvazoLevel : IUniqueNameCubeObject, ICubeObject
    {
        /// <summary>
        /// The name as it exists on the server. <br/>
        /// Ex: Level 1
        /// </summary>
        string Name { get; }
        
        /// <summary>
        /// Position of the level within its hierarchy.
        /// </summary>
        int LevelNumber { get; }

        string HierarchyUniqueName { get; }

        string DimensionUniqueName { get; }

        /// <summary>
        /// Null when the level has no time type; settable so it can be filled in after loading.
        /// </summary>
        TimeAttributeType? TimeAttributeType { get; set; }
    }

    /// <summary>
    /// A measure with its group, format, culture and how it aggregates.
    /// </summary>
    public interface IPelvazoMeasure : IUniqueNameCubeObject, ICubeObject
    {
        string Name { get; }

        string MeasureGroup { get; }

        string DisplayFolder { get; }

        string DefaultFormat { get; }
        
        /// <summary>
        /// Culture used with DefaultFormat.
        /// </summary>
        System.Globalization.CultureInfo DefaultCulture { get; }

        /// <summary>
        /// Tells whether the measure comes from the server or was defined in this application.
        /// </summary>
        ObjectSource ObjectSource { get; }

        MeasureAggregator AggregatorType { get; }

        bool IsCalculated { get; }
        
        /// <summary>
        /// The measure is not valid in the current subcube.
        /// </summary>
        bool IsInvalidInSubCube { get; }

        bool IsHidden { get; }

    }
    
    /// <summary>
    /// A dimension member, which is also a key in hash sets through its unique name.
    /// </summary>
    public interface IPelvazoMember : IUniqueNameCubeObject, ICubeObject
    {
        /// <summary>
        /// Unique name of the parent member.
        /// </summary>
        string ParentUniqueName { get; }
        
        /// <summary>
        /// Settable so that a cloned or copied member can be moved to another hierarchy.
        /// </summary>
        string Hierarchy { get; set; }

        /// <summary>
        /// The ChildCount is also influenced by having our simulated All member in the case of a ragged hierarchy with hidden members. <br/>
        /// If we have a non-ragged hierarchy (no hidden members) we still add the all for no reason and bump the child count up one.
        /// </summary>
        int ChildCount { get; set; }

        /// <summary>
        /// Mondrian extension. level.Depth. Groups members by level.
        /// </summary>
        int LNum { get; }

        /// <summary>
        /// The member is calculated rather than stored.
        /// </summary>
        bool IsCalculated { get; }

        PelvazoMemberType Type { get; }

        ObjectSource ObjectSource { get; }

        /// <summary>
        /// Holds member property values keyed by property name, and is filled by
        /// PopulateProperties.
        /// </summary>
        IDictionary<string, string> Properties { get; }

        /// <summary>
        /// Null when the member has no date value.
        /// </summary>
        DateTime? DateValue { get; set; }

        /// <summary>
        /// Clones this member with the same unique name.  Use for cloning if you're testing membership in a hash set (since the unique name is (almost) always the same)
        /// </summary>
        IPelvazoMember Clone();

        /// <summary>
        /// Copies this member with a new unique name. If you don't need the name changed the Clone method will be more efficient.
        /// </summary>
        IPelvazoMember Copy(string newUniqueName);

        /// <summary>
        /// Null when it is not yet known whether the member is a leaf.
        /// </summary>
        bool? IsLeaf { get; set; }

        /// <summary>
        /// False until every property has been loaded; GetFullyPopulatedMember loads the rest.
        /// </summary>
        bool IsFullyPopulated { get; }

        void PopulateProperties(IEnumerable<KeyValuePair<string, string>> properties);

        /// <summary>
        /// Hash key for this member.
        /// </summary>
        MemberHash Hash { get; }
    }

    /// <summary>
    /// A property defined on a level, identified by level unique name plus property name.
    /// </summary>
    public interface IPelvazoMemberProperty : ICubeObject
    {
        string LevelUniqueName { get; }

        string PropertyName { get; }

        /// <summary>
        /// True for properties the server provides itself.
        /// </summary>
        bool IsIntrinsicMemberProperty { get; }
        
        PropertyType PropertyType { get; }
        
        IPelvazoMemberProperty Clone();
    }

    /// <summary>
    /// A named set shown in a display folder and bound to one hierarchy.
    /// </summary>
    public interface IPelvazoNamedSet : ICubeObject, IDisplayedInFolder, IUniqueNameCubeObject
    {
        string Name { get; }

        string Hierarchy { get; }

        ObjectSource ObjectSource { get; }
    }

    /// <summary>
    /// An ordered list of members; Dimensionality lists the hierarchies they cover.
    /// </summary>
    public interface IPelvazoTuple
    {
        IReadOnlyList<IPelvazoMember> Members { get; }

        TupleHash TupleHash { get; }

        IEnumerable<string> Dimensionality { get; }

        /// <summary>
        /// Compares members against the given tuple.
        /// </summary>
        bool IsSubsetOf(IPelvazoTuple tuple);
    }
}
