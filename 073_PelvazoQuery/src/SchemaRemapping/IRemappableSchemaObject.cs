using System;

namespace Pelvazo.Query.SchemaRemapping
{
    /// <summary>
    /// Flags. All equals Query | Layout, which is 3, so testing for All with HasFlag needs both
    /// bits.
    /// </summary>
    [Flags]
    public enum SchemaObjectUsages
    {

        /// <summary>
        /// No usage bits set.
        /// </summary>
        None = 0,
        Query = 1,
        Layout = 2,
        All = 3,

        // Appended (earlier values keep their numbers): the usages 030's resources and 028's missing-member
        // screens give schema objects (another version's finer kinds), each its own bit.
        Appearance = 4,
        CubeMetadataOnly = 8,
        CubeModel = 16,
        Formatting = 32,
        Hiding = 64,
        MdxParameterName = 128,
        Measure = 256,
        Normal = 512,
        Selection = 1024,
        Show = 2048,
        Tuple = 4096,
        TuplePart = 8192
    }

    /// <summary>
    /// A schema object that can be remapped or removed. Remap methods report only whether a match
    /// was found, not whether anything changed.
    /// </summary>
    public interface IRemappableSchemaObject
    {
        string Caption { get; }
        string Description { get; }

        /// <summary>
        /// May combine Query and Layout.
        /// </summary>
        SchemaObjectUsages Usage { get; }

        /// <summary>
        /// Dispatches to the visitor method for this object's kind.
        /// </summary>
        T Accept<T>(IRemappableSchemaObjectVisitor<T> visitor);

        /// <summary>
        /// Remaps all usages of measure group
        /// </summary>
        /// <returns>Indicates whether a mapping was found (not whether a mapping occurred)</returns>
        bool RemapMeasureGroup(string oldMeasureGroupName, string newMeasureGroupName, CubeModel.ICubeDefinition cubeDef);

        /// <summary>
        /// Remaps all usages of member properties
        /// </summary>
        /// <returns>Indicates whether a mapping was found (not whether a mapping occurred)</returns>
        bool RemapMemberProperty(string oldLevelUniqueName, string oldPropertyName, string newLevelUniqueName, string newPropertyName, CubeModel.ICubeDefinition cubeDef);
        
        /// <summary>
        /// Remaps all usages of a unique name
        /// </summary>
        /// <returns>Indicates whether a mapping was found (not whether a mapping occurred)</returns>
        bool RemapUniqueName(string oldUniqueName, string newUniqueName, string newHierarchy, CubeModel.ICubeDefinition cubeDef);

        /// <summary>
        /// Removes the query parts that reference a measure group
        /// </summary>
        /// <returns>Whether any query parts were removed</returns>
        bool RemoveMeasureGroup(string measureGroupName);

        /// <summary>
        /// Removes the query parts that reference a member property
        /// </summary>
        /// <returns>Whether any query parts were removed</returns>
        bool RemoveMemberProperty(string levelUniqueName, string propertyName);

        /// <summary>
        /// Removes the query parts that reference a unique name
        /// </summary>
        /// <returns>Whether any query parts were removed</returns>
        bool RemoveUniqueName(string uniqueName);
    }

    /// <summary>
    /// Builds schema objects through the given factory, for the given connection.
    /// </summary>
    public interface ISchemaObjectContainer
    {
        System.Collections.Generic.IEnumerable<IRemappableSchemaObject> GetSchemaObjects(ConnectionKey connectionKey, IRemappableSchemaObjectFactory schemaObjectFactory);
    }

    /// <summary>
    /// A remappable object that is found by unique name.
    /// </summary>
    public interface IRemappableUniqueNameObject : IRemappableSchemaObject
    {
        string UniqueName { get; }
    }

    /// <summary>
    /// Adds the dimension unique name, so moving to another dimension can be detected.
    /// </summary>
    public interface IRemappableHierarchy : IRemappableUniqueNameObject
    {
        string DimensionUniqueName { get; }
    }

    /// <summary>
    /// A hierarchy that can also be a drill-through column.
    /// </summary>
    public interface IRemappableDimensionAttribute : IRemappableHierarchy
    {
        bool IsDrillThroughColumn { get; }
    }

    /// <summary>
    /// An object bound to a hierarchy, such as a level, named set or member.
    /// </summary>
    public interface IRemappableHierarchyObject : IRemappableUniqueNameObject
    {
        string HierarchyUniqueName { get; }
    }

    /// <summary>
    /// Found by measure group name, not by unique name.
    /// </summary>
    public interface IRemappableMeasureGroup : IRemappableSchemaObject
    {
        string MeasureGroupName { get; }
    }

    /// <summary>
    /// Found by the pair of level unique name and property name.
    /// </summary>
    public interface IRemappableMemberProperty : IRemappableSchemaObject
    {
        string LevelUniqueName { get; }
        string PropertyName { get; }
    }

    /// <summary>
    /// T is covariant. Level, NamedSet and Member all take the same interface, so the method that
    /// is called is the only thing that tells them apart.
    /// </summary>
    public interface IRemappableSchemaObjectVisitor<out T>
    {
        T MeasureGroup(IRemappableMeasureGroup schemaObject);
        T Measure(IRemappableUniqueNameObject schemaObject);

        T Dimension(IRemappableUniqueNameObject schemaObject);
        T Hierarchy(IRemappableHierarchy schemaObject);
        T DimensionAttribute(IRemappableDimensionAttribute schemaObject);
        T Level(IRemappableHierarchyObject schemaObject);
        T NamedSet(IRemappableHierarchyObject schemaObject);
        T Member(IRemappableHierarchyObject schemaObject);
        T MemberProperty(IRemappableMemberProperty schemaObject);
    }
}
