/*
 * Turns cube model objects and folder descriptions into IDimensionTreeNodeSpecifier values that
 * identify dimension tree nodes. Most methods wrap the object's UniqueName in a matching specifier
 * type. Measures, members and named sets whose ObjectSource is PelvazoCalculatedResource are
 * instead identified by a Guid parsed from that UniqueName by ResourceIdNodeSpecifier, which logs
 * a failed parse. The logger is the only state held, so one instance can be shared.
 */
using Autofac.AttributeExtensions;
using System;
using GarmeFen.Core.Resources;
using Serilog;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.UI.DimensionTree;

namespace GarmeFen.Portal.Models.DimensionTree
{
    /// <summary>
    /// Factory for creating appropriate implementations of IDimensionTreeNodeSpecifier.
    /// This is a single instance because we might want to inject it into instances of an interface, which can not have constructor arguments.
    /// </summary>
    [SingleInstance]
    public class DimensionTreeNodeSpecifierFactory
    {
        public DimensionTreeNodeSpecifierFactory(ILogger logger)
        {
            this.logger = logger;
        }
		
        public IDimensionTreeNodeSpecifier Dimension(IPelvazoDimension dimension)
        {
            return new DimensionNodeSpecifier(dimension.UniqueName);
        }
        public IDimensionTreeNodeSpecifier MeasureGroup(string measureGroupName)
        {
            return new MeasureGroupNodeSpecifier(measureGroupName);
        }
        public IDimensionTreeNodeSpecifier Measure(IPelvazoMeasure measure)
        {
            // Calculated resources are keyed by Guid, so a calculated measure whose UniqueName is
            // not a Guid makes this throw rather than fall back to MeasureNodeSpecifier.
            return
                measure.ObjectSource == ObjectSource.PelvazoCalculatedResource
                    ? (IDimensionTreeNodeSpecifier)new PelvazoCalculatedMemberNodeSpecifier(ResourceIdNodeSpecifier(measure))
                    : new MeasureNodeSpecifier(measure.UniqueName);
        }
        public IDimensionTreeNodeSpecifier Hierarchy(IPelvazoHierarchy hierarchy)
        {
            // Hierarchies that come from orphan attributes get an attribute specifier; every other
            // origin becomes a plain hierarchy specifier.
            return hierarchy.HierarchyOrigin == PelvazoHierarchyOrigin.PelvazoOrphanAttribute
                ? (IDimensionTreeNodeSpecifier)new DimensionAttributeNodeSpecifier(hierarchy.UniqueName)
                : new HierarchyNodeSpecifier(hierarchy.UniqueName);
        }

        public IDimensionTreeNodeSpecifier Level(IPelvazoLevel level)
        {
            // The level number travels in the specifier along with the unique name.
            return new LevelNodeSpecifier(level.UniqueName, level.LevelNumber);
        }
        public IDimensionTreeNodeSpecifier TimeFunctionsFolder(string hierarchyUniqueName, Guid folderId)
        {
            return new TimeFunctionsFolderNodeSpecifier(hierarchyUniqueName, folderId);
        }

        public IDimensionTreeNodeSpecifier TimeFunction(string hierarchyUniqueName, Guid resourceId)
        {
            return new TimeFunctionNodeSpecifier(hierarchyUniqueName, resourceId);
        }
		
        public IDimensionTreeNodeSpecifier MemberPropertiesFolder(IPelvazoLevel level)
        {
            return new MemberPropertiesFolderNodeSpecifier(level.UniqueName);
        }

        public IDimensionTreeNodeSpecifier MemberProperty(IPelvazoMemberProperty property)
        {
            // Properties are identified by their level's unique name plus the property name, not
            // by a unique name of their own.
            return new MemberPropertyNodeSpecifier(property.LevelUniqueName, property.PropertyName);
        }

        public IDimensionTreeNodeSpecifier Member(IPelvazoMember member)
        {
            return member.ObjectSource == ObjectSource.PelvazoCalculatedResource
                ? (IDimensionTreeNodeSpecifier)new PelvazoCalculatedMemberNodeSpecifier(ResourceIdNodeSpecifier(member))
                : new MemberNodeSpecifier(member.UniqueName);
        }

        public IDimensionTreeNodeSpecifier NamedSet(IPelvazoNamedSet namedSet)
        {
            return namedSet.ObjectSource == ObjectSource.PelvazoCalculatedResource
                ? (IDimensionTreeNodeSpecifier)new PelvazoNamedSetNodeSpecifier(ResourceIdNodeSpecifier(namedSet))
                : new NamedSetNodeSpecifier(namedSet.UniqueName);
        }

        public IDimensionTreeNodeSpecifier DisplayFolder(IDimensionTreeNodeSpecifier parentId, string folderPath, DisplayFolderType type)
        {
            return new DisplayFolderNodeSpecifier(parentId, type, folderPath);
        }
		
        /// <summary>
        /// Parses UniqueName as a Guid, such as one in the usual 8-4-4-4-12 hex form. Only
        /// FormatException is caught and logged; a null name raises ArgumentNullException with no
        /// log entry.
        /// </summary>
        private Guid ResourceIdNodeSpecifier(IUniqueNameCubeObject cubeObject)
        {
            try
            {
                return new Guid(cubeObject.UniqueName);
            }
            catch (FormatException ex)
            {
                logger.Warning(ex, "Expected UniqueName for {Caption} to be a GUID. Was {UniqueName}", cubeObject.Caption, cubeObject.UniqueName);
                // Rethrowing keeps the original stack trace and leaves handling to the caller of
                // Measure, Member or NamedSet.
                throw;
            }
        }

        private readonly ILogger logger;
    }
}
