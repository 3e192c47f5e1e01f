// Stand-in for Microsoft.AnalysisServices (AMO, not served), written from 030's AmoDataManager: what it reads of a
// multidimensional cube's structure: perspectives' dimensions/hierarchies/attributes/measure groups, cube dimensions'
// hierarchies and attributes, dimension types, attribute relationships, reference and degenerate measure group
// dimensions, roles with their members, and the database's last update times. No SSAS is here: the model is only
// what the caller puts in memory; objects referring to others by id find them through their parents.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AnalysisServices
{
    public enum HierarchyUniqueNameStyle
    {
        IncludeDimensionName = 0,
        ExcludeDimensionName = 1,
    }

    public enum DimensionType
    {
        Regular = 0,
        Time = 1,
        Geography = 2,
        Organization = 3,
        BillOfMaterials = 4,
        Accounts = 5,
        Customers = 6,
        Products = 7,
        Scenario = 8,
        Quantitative = 9,
        Utility = 10,
        Currency = 11,
        Rates = 12,
        Channel = 13,
        Promotion = 14,
    }

    public enum MeasureGroupAttributeType
    {
        Regular = 0,
        Granularity = 1,
    }

    public partial class ModelComponentCollection<T>
    {
        public T GetByName(string name) =>
            FindByName(name) ?? throw new AmoException($"The object '{name}' was not found.");
    }

    public partial class Database
    {
        public ModelComponentCollection<Role> Roles => _roles ?? (_roles = new ModelComponentCollection<Role>(this));
        private ModelComponentCollection<Role> _roles;
        public DateTime LastUpdate { get; set; }
        public DateTime LastSchemaUpdate { get; set; }
        public DateTime LastProcessed { get; set; }
    }

    public partial class Role
    {
        public List<RoleMember> Members { get; } = new List<RoleMember>();
    }

    public class RoleMember
    {
        public RoleMember()
        {
        }

        public RoleMember(string name, string sid)
        {
            Name = name;
            Sid = sid;
        }

        public string Name { get; set; }
        public string Sid { get; set; }
    }

    public partial class Dimension
    {
        public DimensionType Type { get; set; }
        public UnknownMemberBehavior UnknownMember { get; set; }
        public string AttributeAllMemberName { get; set; }

        /// <summary>The attribute used as the dimension's key.</summary>
        public DimensionAttribute KeyAttribute => Attributes.FirstOrDefault(a => a.Usage == AttributeUsage.Key);
    }

    public partial class DimensionAttribute
    {
        public AttributeType Type { get; set; }
        public string OrderByAttributeID { get; set; }
        public DimensionAttribute OrderByAttribute => OrderByAttributeID == null ? null : Parent?.Attributes.Find(OrderByAttributeID);
        public bool IsAggregatable { get; set; } = true;
        /// <summary>
        /// A plain list: adding a relationship here doesn't tie it to this attribute, so its
        /// Attribute stays null unless Owner was set (for example through the two-argument
        /// constructor); in AMO the relationship collection makes the attribute the relationship's
        /// parent.
        /// </summary>
        public List<AttributeRelationship> AttributeRelationships { get; } = new List<AttributeRelationship>();
    }

    /// <summary>Relates an attribute to another attribute of its dimension, named by id.</summary>
    public class AttributeRelationship
    {
        public AttributeRelationship()
        {
        }

        public AttributeRelationship(DimensionAttribute owner, string attributeID)
        {
            Owner = owner;
            AttributeID = attributeID;
        }

        public DimensionAttribute Owner { get; set; }
        public string AttributeID { get; set; }
        public DimensionAttribute Attribute => Owner?.Parent?.Attributes.Find(AttributeID);
    }

    public partial class Hierarchy
    {
        public string AllMemberName { get; set; }
    }

    public partial class CubeDimension
    {
        private ModelComponentCollection<CubeHierarchy> _hierarchies;
        private ModelComponentCollection<CubeAttribute> _attributes;

        public HierarchyUniqueNameStyle HierarchyUniqueNameStyle { get; set; }
        public bool Visible { get; set; } = true;
        public TranslationCollection Translations { get; } = new TranslationCollection();

        public ModelComponentCollection<CubeHierarchy> Hierarchies =>
            _hierarchies ?? (_hierarchies = new ModelComponentCollection<CubeHierarchy>(this));

        public ModelComponentCollection<CubeAttribute> Attributes =>
            _attributes ?? (_attributes = new ModelComponentCollection<CubeAttribute>(this));
    }

    /// <summary>A database dimension's hierarchy as a cube dimension shows it.</summary>
    public class CubeHierarchy : ModelComponent
    {
        public new CubeDimension Parent => (CubeDimension)base.Parent;
        public string HierarchyID { get; set; }
        public Hierarchy Hierarchy => Parent?.Dimension?.Hierarchies.Find(HierarchyID);
    }

    /// <summary>A database dimension's attribute as a cube dimension shows it.</summary>
    public class CubeAttribute : ModelComponent
    {
        public new CubeDimension Parent => (CubeDimension)base.Parent;
        public string AttributeID { get; set; }
        public DimensionAttribute Attribute => Parent?.Dimension?.Attributes.Find(AttributeID);
    }

    public partial class MeasureGroupDimension
    {
        public Dimension Dimension => CubeDimension?.Dimension;
    }

    public partial class DataItem
    {
        public System.Data.OleDb.OleDbType DataType { get; set; }
    }

    public partial class MeasureGroupAttribute
    {
        public MeasureGroupAttributeType Type { get; set; }
    }

    /// <summary>A dimension joined to the measure group through another (intermediate) dimension.</summary>
    public class ReferenceMeasureGroupDimension : RegularMeasureGroupDimension
    {
    }

    /// <summary>A dimension built from the measure group's own fact table.</summary>
    public class DegenerateMeasureGroupDimension : RegularMeasureGroupDimension
    {
    }

    public partial class Perspective
    {
        private ModelComponentCollection<PerspectiveDimension> _dimensions;
        private ModelComponentCollection<PerspectiveMeasureGroup> _measureGroups;

        public ModelComponentCollection<PerspectiveDimension> Dimensions =>
            _dimensions ?? (_dimensions = new ModelComponentCollection<PerspectiveDimension>(this));

        public ModelComponentCollection<PerspectiveMeasureGroup> MeasureGroups =>
            _measureGroups ?? (_measureGroups = new ModelComponentCollection<PerspectiveMeasureGroup>(this));
    }

    /// <summary>A cube dimension shown in a perspective, named by its cube dimension's id.</summary>
    public class PerspectiveDimension : ModelComponent
    {
        private ModelComponentCollection<PerspectiveHierarchy> _hierarchies;
        private ModelComponentCollection<PerspectiveAttribute> _attributes;

        public new Perspective Parent => (Perspective)base.Parent;
        public string CubeDimensionID { get; set; }
        public CubeDimension CubeDimension => Parent?.Parent?.Dimensions.Find(CubeDimensionID);
        public Dimension Dimension => CubeDimension?.Dimension;

        public ModelComponentCollection<PerspectiveHierarchy> Hierarchies =>
            _hierarchies ?? (_hierarchies = new ModelComponentCollection<PerspectiveHierarchy>(this));

        public ModelComponentCollection<PerspectiveAttribute> Attributes =>
            _attributes ?? (_attributes = new ModelComponentCollection<PerspectiveAttribute>(this));
    }

    public class PerspectiveHierarchy : ModelComponent
    {
        public new PerspectiveDimension Parent => (PerspectiveDimension)base.Parent;
        public string HierarchyID { get; set; }
        public CubeHierarchy CubeHierarchy => Parent?.CubeDimension?.Hierarchies.Find(HierarchyID);
        public Hierarchy Hierarchy => Parent?.Dimension?.Hierarchies.Find(HierarchyID);
    }

    public class PerspectiveAttribute : ModelComponent
    {
        public new PerspectiveDimension Parent => (PerspectiveDimension)base.Parent;
        public string AttributeID { get; set; }
        public CubeAttribute CubeAttribute => Parent?.CubeDimension?.Attributes.Find(AttributeID);
        public DimensionAttribute Attribute => Parent?.Dimension?.Attributes.Find(AttributeID);
    }

    public class PerspectiveMeasureGroup : ModelComponent
    {
        public new Perspective Parent => (Perspective)base.Parent;
        public string MeasureGroupID { get; set; }
        public MeasureGroup MeasureGroup => Parent?.Parent?.MeasureGroups.Find(MeasureGroupID);
    }
}
