using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Pelvazo.Collections;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// This class defines properties of a type of resource.
    /// 
    /// This is a general description of the type; this will be used for all
    /// resources of this type.
    /// </summary>
    public abstract class ResourceTypeInfo
    {
        /// <summary>
        /// Gets whether or not this resource is the sort of resource that could be considered a folder. This means
        /// that it could have children and be rendered as an expandable container.
        /// 
        /// e.g. Layout, LayoutFolder, ReportFolder are all this
        /// </summary>
        public virtual bool IsContainer => false;

        /// <summary>
        /// Whether or not this resource type can be pasted multiple times 
        /// at the same location without name conflict. (e.g. subtotal buttons are like this)
        /// </summary>
        public virtual bool CanBePastedWithoutConflict => false;

        /// <summary>
        /// Whether or not this resource type owns child resources.
        /// (This means they'll probably want to be checked in and out of source control together,
        /// they'll want to be removed if their parent is removed, and they may or may not be copied when
        /// their parent is duplicated)
        /// </summary>
        public virtual bool OwnsChildResources => false;

        public virtual PermissionRequirements PermissionRequirements =>
            new PermissionRequirements();

        /// <summary>
        /// Permissions that are required on the resource type to render any content beneath this resource.
        /// E.g., Folders require permission to see reports - because if a user didn't have permission,
        /// they wouldn't see those reports.
        /// </summary>
        public virtual PermissionRequirements DescendantCascadingPermissionRequirements =>
            new PermissionRequirements();

        public virtual bool IsVisible => true;
        public virtual bool IsExportable => true;

        /// <summary>
        /// Can this resource be pasted into another destination?
        /// (Relative to its resource type, rather than a specific instance's location/parent)
        /// </summary>
        public virtual bool CanBePasted => true;

        public virtual bool IsActivityLoggable => true;

        /// <summary>
        /// Whether or not the existence of this resource affects
        /// a context's available connection list
        /// (e.g. what ODBC connections are available, etc.)
        /// </summary>
        public virtual bool AffectsAvailableConnections => false;

        /// <summary>
        /// Whether or not this resource is a passthrough resource that can be used as anything; containers can be
        /// contained by anything, and anything can be contained by passthrough resources.
        /// </summary>
        public virtual bool IsPassthrough => false;

        /// <summary>
        /// Whether or not this resource is valid as a top-level folder (relevant for connections, Layout Files, etc.)
        /// </summary>
        public virtual bool CanBeTopLevelResource => true;
        /// <summary>
        /// Child types in display order; any type not listed sorts after all the listed ones.
        /// </summary>
        protected virtual IEnumerable<Type> ChildrenTypesOrder
        {
            get { yield break; }
        }

        /// <summary>
        /// Gets a collection of valid container types for resources of this type.
        /// </summary>
        public virtual IEnumerable<Type> AllowedContainerTypes
        {
            // An empty list means any container is allowed (see CanBeChildOf).
            get { yield break; }
        }

        /// <summary>
        /// Gets a collection of valid children resource types for resources of this type.
        /// </summary>
        public virtual IEnumerable<Type> AllowedChildrenTypes
        {
            // An empty list lets a container accept any child type (see CanBeParentOf).
            get { yield break; }
        }

        public virtual bool ShouldTagsBeInherited => true;

        /// <summary>
        /// Hook for rewriting the XML for an older export version; by default it changes nothing.
        /// </summary>
        public virtual void DowngradeContent(XElement resourceXml, ExportVersion exportVersion)
        {
        }

        /// <summary>
        /// The order that the specified child type should be rendered in within this container.
        /// Types that are not listed come after all listed types.
        /// </summary>
        public int ChildTypeOrder(Type resourceType)
        {
            // Example: with order [A, B], A gives 0, B gives 1 and any other type gives 2, so
            // unlisted types share the last place.
            var indexOf = ChildrenTypesOrder.IndexOf(t => t == resourceType);
            return indexOf != -1
                ? indexOf
                : ChildrenTypesOrder.Count();
        }

        public bool CanBeChildOf(Type potentialParentType)
        {
            // A passthrough resource can sit under anything, and so can a type with no container
            // restrictions.
            return IsPassthrough || AllowedContainerTypes.None() || AllowedContainerTypes.Contains(potentialParentType);
        }

        public bool CanBeParentOf(Type potentialChildType)
        {
            // A passthrough resource accepts any child. Otherwise the parent must be a container,
            // and its list either allows the type or is empty. The && binds tighter than ||.
            return IsPassthrough || IsContainer && (AllowedChildrenTypes.None() || AllowedChildrenTypes.Contains(potentialChildType));
        }

        public virtual IEnumerable<IResourceUpgrade> Upgrades => Enumerable.Empty<IResourceUpgrade>();

        /// <summary>
        /// Current schema version of the resource type.
        /// </summary>
        public abstract Version CurrentSchemaVersion { get; }
        /// <summary>
        /// Schema versions below this cannot be upgraded to CurrentSchemaVersion.
        /// </summary>
        public abstract Version MinimumUpgradableSchemaVersion { get; }

        public abstract string LocalizedName { get; }
    }
}
