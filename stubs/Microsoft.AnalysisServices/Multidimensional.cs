// Stand-in for Microsoft.AnalysisServices (AMO, not served), written from this code base's callers: the parts of a
// multidimensional database that the cube import reads and the cube processing addresses: dimensions with their
// attributes (key and name columns bound to data source view columns), hierarchies and levels; cubes with their cube
// dimensions and measure groups (measures, regular dimension relationships, partitions); captions per language.
// Everything is kept in memory; objects that refer to others by id (a level's source attribute, a measure group's
// cube dimension, a cube dimension's database dimension) find them through their parents.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AnalysisServices
{
    public enum AttributeUsage
    {
        Regular = 0,
        Key = 1,
        Parent = 2,
    }

    public enum OrderBy
    {
        Key = 0,
        Name = 1,
        AttributeKey = 2,
        AttributeName = 3,
    }

    /// <summary>
    /// This stub has only Sum, Count, Min, Max, DistinctCount and None; AMO's AggregationFunction
    /// also has the semi-additive members ByAccount, AverageOfChildren, FirstChild, LastChild,
    /// FirstNonEmpty and LastNonEmpty, which cannot be set or read here.
    /// </summary>
    public enum AggregationFunction
    {
        Sum = 0,
        Count = 1,
        Min = 2,
        Max = 3,
        DistinctCount = 4,
        None = 5,
    }

    public abstract class Binding
    {
    }

    public class ColumnBinding : Binding
    {
        public ColumnBinding()
        {
        }

        public ColumnBinding(string tableID, string columnID)
        {
            TableID = tableID;
            ColumnID = columnID;
        }

        public string TableID { get; set; }
        public string ColumnID { get; set; }
    }

    /// <summary>Binds to a whole table (a row count measure).</summary>
    public class RowBinding : Binding
    {
        public RowBinding()
        {
        }

        public RowBinding(string tableID)
        {
            TableID = tableID;
        }

        public string TableID { get; set; }
    }

    public partial class DataItem
    {
        public DataItem()
        {
        }

        public DataItem(Binding source)
        {
            Source = source;
        }

        public Binding Source { get; set; }
    }

    public class Translation
    {
        public Translation()
        {
        }

        public Translation(int language, string caption)
        {
            Language = language;
            Caption = caption;
        }

        public int Language { get; set; }
        public string Caption { get; set; }
    }

    public class TranslationCollection : List<Translation>
    {
        public Translation FindByLanguage(int language) => this.FirstOrDefault(t => t.Language == language);
    }

    public partial class Dimension
    {
        public Dimension()
        {
            Attributes = new ModelComponentCollection<DimensionAttribute>(this);
            Hierarchies = new ModelComponentCollection<Hierarchy>(this);
        }

        public Dimension(string name, string id) : this()
        {
            Name = name;
            ID = id;
        }

        public ModelComponentCollection<DimensionAttribute> Attributes { get; }
        public ModelComponentCollection<Hierarchy> Hierarchies { get; }
        public TranslationCollection Translations { get; } = new TranslationCollection();
        public DataSourceView DataSourceView { get; set; }
    }

    public partial class DimensionAttribute : ModelComponent
    {
        public DimensionAttribute()
        {
        }

        public DimensionAttribute(string name, string id)
        {
            Name = name;
            ID = id;
        }

        public new Dimension Parent => (Dimension)base.Parent;
        public AttributeUsage Usage { get; set; }
        public OrderBy OrderBy { get; set; }
        public bool AttributeHierarchyEnabled { get; set; } = true;
        public bool AttributeHierarchyVisible { get; set; } = true;
        public DataItem NameColumn { get; set; }
        public List<DataItem> KeyColumns { get; } = new List<DataItem>();
        public TranslationCollection Translations { get; } = new TranslationCollection();
    }

    public partial class Hierarchy : ModelComponent
    {
        public Hierarchy()
        {
            Levels = new ModelComponentCollection<Level>(this);
        }

        public Hierarchy(string name, string id) : this()
        {
            Name = name;
            ID = id;
        }

        public new Dimension Parent => (Dimension)base.Parent;
        public ModelComponentCollection<Level> Levels { get; }
        public TranslationCollection Translations { get; } = new TranslationCollection();
    }

    public class Level : ModelComponent
    {
        public Level()
        {
        }

        public Level(string name, string id)
        {
            Name = name;
            ID = id;
        }

        public new Hierarchy Parent => (Hierarchy)base.Parent;
        public string SourceAttributeID { get; set; }

        /// <summary>The dimension's attribute named by <see cref="SourceAttributeID"/>.</summary>
        public DimensionAttribute SourceAttribute => Parent?.Parent?.Attributes.Find(SourceAttributeID);
    }

    public partial class Cube
    {
        public Cube()
        {
            Dimensions = new ModelComponentCollection<CubeDimension>(this);
            MeasureGroups = new ModelComponentCollection<MeasureGroup>(this);
            MdxScripts = new ModelComponentCollection<MdxScript>(this);
        }

        public Cube(string name, string id) : this()
        {
            Name = name;
            ID = id;
        }

        public new Database Parent => (Database)base.Parent;
        public ModelComponentCollection<CubeDimension> Dimensions { get; }
        public ModelComponentCollection<MeasureGroup> MeasureGroups { get; }
        public DataSourceView DataSourceView { get; set; }
    }

    /// <summary>A database dimension as it is used in one cube.</summary>
    public partial class CubeDimension : ModelComponent
    {
        public CubeDimension()
        {
        }

        public CubeDimension(string id, string name, string dimensionID)
        {
            ID = id;
            Name = name;
            DimensionID = dimensionID;
        }

        public new Cube Parent => (Cube)base.Parent;
        public string DimensionID { get; set; }
        public Dimension Dimension => Parent?.Parent?.Dimensions.Find(DimensionID);
    }

    public class MeasureGroup : MajorObject, IDisposable
    {
        public MeasureGroup()
        {
            Measures = new ModelComponentCollection<Measure>(this);
            Dimensions = new ModelComponentCollection<MeasureGroupDimension>(this);
            Partitions = new ModelComponentCollection<Partition>(this);
        }

        public MeasureGroup(string name, string id) : this()
        {
            Name = name;
            ID = id;
        }

        public new Cube Parent => (Cube)base.Parent;
        public ModelComponentCollection<Measure> Measures { get; }
        public ModelComponentCollection<MeasureGroupDimension> Dimensions { get; }
        public ModelComponentCollection<Partition> Partitions { get; }
        public TranslationCollection Translations { get; } = new TranslationCollection();

        public void Dispose()
        {
        }
    }

    public class Measure : ModelComponent
    {
        public Measure()
        {
        }

        public Measure(string name, string id)
        {
            Name = name;
            ID = id;
        }

        public DataItem Source { get; set; }
        public AggregationFunction AggregateFunction { get; set; }
        public TranslationCollection Translations { get; } = new TranslationCollection();
    }

    /// <summary>How a measure group relates to one of its cube's dimensions.</summary>
    public abstract partial class MeasureGroupDimension : ModelComponent
    {
        public new MeasureGroup Parent => (MeasureGroup)base.Parent;
        public string CubeDimensionID { get; set; }
        public CubeDimension CubeDimension => Parent?.Parent?.Dimensions.Find(CubeDimensionID);
    }

    /// <summary>A measure group joined to a dimension through the dimension's granularity attribute's key.</summary>
    public class RegularMeasureGroupDimension : MeasureGroupDimension
    {
        public RegularMeasureGroupDimension()
        {
            Attributes = new ModelComponentCollection<MeasureGroupAttribute>(this);
        }

        public RegularMeasureGroupDimension(string cubeDimensionID) : this()
        {
            CubeDimensionID = cubeDimensionID;
            ID = cubeDimensionID;
        }

        public ModelComponentCollection<MeasureGroupAttribute> Attributes { get; }
    }

    public partial class MeasureGroupAttribute : ModelComponent
    {
        public MeasureGroupAttribute()
        {
        }

        public MeasureGroupAttribute(string attributeID)
        {
            AttributeID = attributeID;
            ID = attributeID;
        }

        public new MeasureGroupDimension Parent => (MeasureGroupDimension)base.Parent;
        public string AttributeID { get; set; }

        /// <summary>The dimension attribute named by <see cref="AttributeID"/>.</summary>
        public DimensionAttribute Attribute => Parent?.CubeDimension?.Dimension?.Attributes.Find(AttributeID);

        /// <summary>The fact table's columns that hold the attribute's key.</summary>
        public List<DataItem> KeyColumns { get; } = new List<DataItem>();
    }

    public class Partition : MajorObject, IDisposable
    {
        public Partition()
        {
        }

        public Partition(string name, string id)
        {
            Name = name;
            ID = id;
        }

        public new MeasureGroup Parent => (MeasureGroup)base.Parent;

        public void Dispose()
        {
        }
    }
}
