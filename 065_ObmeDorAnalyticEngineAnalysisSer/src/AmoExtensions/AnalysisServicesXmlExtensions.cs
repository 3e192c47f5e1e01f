/*
 * Navigates and edits the XML of an Analysis Services database script with LINQ to XML extension
 * methods. Most entry points start from an XDocument, descend Batch, then Alter or Create,
 * ObjectDefinition and Database, and from that database element reach data sources, the data
 * source view, cubes, dimensions, measure groups and their nested collections. Collections follow
 * a root-then-item pattern, such as Dimensions/Dimension, which GetGrandchildren reads, yielding
 * an empty sequence when the root is absent. Lookups by identifier compare a child element's text,
 * mostly ID, with the requested value and return the first match. Only the GetOrCreate helpers and
 * the grandchild reordering change the tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Pelvazo.Collections;
using Pelvazo.Utilities;
using Pelvazo.Serialization;
using Pelvazo.Text.Xml;

namespace ObmeDor.AnalyticEngine.AnalysisServices.AmoExtensions
{
  /// <summary>
  /// Contains extension methods to allow manipulation of an SQL Server Analysis Services database XML document.
  /// </summary>
  public static class AnalysisServicesXmlExtensions
  {
    /// <summary>
    /// Namespace of the DbSchemaName, DbTableName and DbColumnName attributes that the data source
    /// view schema carries on its table and column elements.
    /// </summary>
    public const string DsvPropNamespace = "urn:schemas-microsoft-com:xml-msprop";
    public const string DsvDataNamespace = "urn:schemas-microsoft-com:xml-msdata";

    /// <summary>
    /// Collection element names come in pairs, a wrapping root and its repeated item, used together
    /// by GetGrandchildren and the matching root getters.
    /// </summary>
    public const string HierarchiesRootElementName = "Hierarchies";
    public const string HierarchyElementName = "Hierarchy";

    public const string AnnotationsRootElementName = "Annotations";
    public const string AnnotationElementName = "Annotation";

    public const string AttributeRelationshipsRootElementName = "AttributeRelationships";
    public const string AttributeRelationshipElementName = "AttributeRelationship";

    public const string AttributesRootElementName = "Attributes";
    public const string AttributeElementName = "Attribute";

    public const string DimensionsRootElementName = "Dimensions";
    public const string DimensionElementName = "Dimension";

    public const string DimensionPermissionsRootElementName = "DimensionPermissions";
    public const string DimensionPermissionElementName = "DimensionPermission";

    public const string TranslationsRootElementName = "Translations";
    public const string TranslationElementName = "Translation";

    /// <summary>
    /// Looks for the database under Batch/Alter, unlike GetDatabaseFromAlter, which starts at Alter
    /// directly.
    /// </summary>
    public static XElement GetDataSource(this XDocument doc) => GetDataSource(doc.GetDatabaseFromAlterBatch());

    /// <summary>
    /// Only the first DataSource is returned; any further data sources in the collection are
    /// ignored.
    /// </summary>
    public static XElement GetDataSource(this XElement database) => database.GetElement("DataSources").GetElements("DataSource").FirstOrDefault();

    public static XElement GetDataSourceView(this XDocument doc) => doc.GetDatabaseFromAlterBatch().GetDataSourceView();

    private static XElement GetDataSourceView(this XElement database) => database.GetDataSourceViews().FirstOrDefault();

    private static IEnumerable<XElement> GetDataSourceViews(this XElement database) => database.GetElement("DataSourceViews").GetElements("DataSourceView");

    private static IEnumerable<XElement> GetTables(this XElement dsv)
    {
      // Tables are the element entries inside the complexType/choice of the view's embedded
      // schema, so each step of this path must exist for a table to be found.
      return dsv.GetElement("Schema").GetElement("schema").GetElement("element").GetElement("complexType").GetElement("choice").GetElements("element");
    }

    /// <summary>
    /// Matches on the table element's name attribute, the view's own identifier, not on the
    /// database schema and table names that DsvTableMatches compares.
    /// </summary>
    public static XElement GetTable(this XElement dsv, string table) => dsv.GetTables().FirstOrDefault(d => d.GetDsvObjectId().Value == table);

    private static string GetDbSchemaName(this XElement dsvTable) => dsvTable.Attribute(XName.Get("DbSchemaName", DsvPropNamespace))?.Value;

    private static string GetDbTableName(this XElement dsvTable) => dsvTable.Attribute(XName.Get("DbTableName", DsvPropNamespace))?.Value;

    public static string GetDbColumnName(this XElement dsvColumn) => dsvColumn.Attribute(XName.Get("DbColumnName", DsvPropNamespace))?.Value;

    /// <summary>
    /// Both names must be equal by ordinal comparison; a table lacking either attribute matches
    /// only when the corresponding argument is null.
    /// </summary>
    public static bool DsvTableMatches(this XElement dsvTable, string schemaName, string tableName) => dsvTable.GetDbSchemaName() == schemaName && dsvTable.GetDbTableName() == tableName;

    /// <summary>
    /// Columns sit under the table's complexType/sequence, one element per column.
    /// </summary>
    public static IEnumerable<XElement> GetColumns(this XElement table) => table.GetElement("complexType").GetElement("sequence").GetElements("element");

    private static XAttribute GetDsvObjectId(this XElement dsvObject) => dsvObject.GetAttribute("name");

    public static XElement GetCube(this XDocument doc) => GetCube(doc.GetDatabaseFromAlterBatch());

    /// <summary>
    /// Only the first Cube under Cubes is returned.
    /// </summary>
    public static XElement GetCube(this XElement database) => database.GetElement("Cubes").Safe(c => c.GetElements("Cube").FirstOrDefault());

    public static XElement GetDbStorageLocation(this XElement database) => database.GetElement("DbStorageLocation");

    public static XElement GetOrCreateRolesRoot(this XElement database) => database.GetOrCreate("Roles");

    public static XElement GetOrCreateDatabasePermissionsRoot(this XElement database) => database.GetOrCreate("DatabasePermissions");

    public static IEnumerable<XElement> GetRoles(this XElement parent) => parent.GetGrandchildren("Roles", "Role");

    public static IEnumerable<XElement> GetDatabasePermissions(this XElement parent) => parent.GetGrandchildren("DatabasePermissions", "DatabasePermission");

    public static XElement GetDataSourcePermissionsRoot(this XElement dataSource) => dataSource.GetElement("DataSourcePermissions");

    public static XElement GetEstimatedRows(this XElement measureGroup) => measureGroup.GetElement("EstimatedRows");

    public static XElement GetPartitionsRoot(this XElement measureGroup) => measureGroup.GetElement("Partitions");

    public static XElement GetAggregationDesignsRoot(this XElement measureGroup) => measureGroup.GetElement("AggregationDesigns");

    public static XElement GetOrCreateCubePermissionsRoot(this XElement cube) => cube.GetOrCreate("CubePermissions");

    /// <summary>
    /// Builds the child name in the parent's namespace so that a created element stays in the same
    /// namespace as the surrounding definition; a bare string name would create it in no namespace.
    /// </summary>
    private static XElement GetOrCreate(this XElement parent, string childName) => parent.GetOrCreateElement(parent.Name.Namespace + childName);

    public static IEnumerable<XElement> GetCubePermissions(this XElement cube) => cube.GetGrandchildren("CubePermissions", "CubePermission");

    public static XElement GetRoleId(this XElement permission) => permission.GetElement("RoleID");

    public static XElement GetOrCreateDimensionPermissionsRoot(this XElement dimension) => dimension.GetOrCreate(DimensionPermissionsRootElementName);

    public static XElement GetDimensionPermissionsRoot(this XElement dimension) => dimension.GetElement(DimensionPermissionsRootElementName);

    public static IEnumerable<XElement> GetDimensionPermissions(this XElement dimension) => dimension.GetGrandchildren(DimensionPermissionsRootElementName, DimensionPermissionElementName);

    public static IEnumerable<XElement> GetAnnotations(this XElement element) => element.GetGrandchildren(AnnotationsRootElementName, AnnotationElementName);

    /// <summary>
    /// Matches on the Name child's text; annotations without a Name never match because of the
    /// null-conditional, and the first one wins when names repeat.
    /// </summary>
    public static XElement GetAnnotation(this XElement element, string annotationName) => element.GetAnnotations().FirstOrDefault(a => a.GetName()?.Value == annotationName);

    public static XElement GetAnnotationsRoot(this XElement element) => element.GetElement(AnnotationsRootElementName);

    public static IEnumerable<XElement> GetDimensions(this XElement parent) => parent.GetGrandchildren(DimensionsRootElementName, DimensionElementName);

    /// <summary>
    /// Compares the ID child's text with the requested dimension ID; the first match wins.
    /// </summary>
    public static XElement GetDimension(this XElement parent, string dimension) => parent.GetDimensions().FirstOrDefault(d => d.GetId().Value == dimension);

    public static XElement GetDimensionsRoot(this XElement parent) => parent.GetElement(DimensionsRootElementName);

    public static string GetCubeDimensionId(this XElement relationship) => relationship.GetElement("CubeDimensionID")?.Value;

    public static string GetIntermediateCubeDimensionId(this XElement relationship) => relationship.GetElement("IntermediateCubeDimensionID")?.Value;

    public static string GetDimensionId(this XElement relationship) => relationship.GetElement("DimensionID")?.Value;

    public static XElement GetMdxScriptsRoot(this XElement parent) => parent.GetElement("MdxScripts");

    public static XElement GetMiningStructuresRoot(this XElement parent) => parent.GetElement("MiningStructures");

    public static XElement GetActionsRoot(this XElement parent) => parent.GetElement("Actions");

    public static IEnumerable<XElement> GetMdxScripts(this XElement parent) => parent.GetMdxScriptsRoot().GetElements("MdxScript");

    private static IEnumerable<XElement> GetGrandchildren(this XElement parent, string childName, string grandchildName)
    {
      XElement root = parent.GetElement(childName);
      // Returning an empty array rather than null lets callers enumerate or chain LINQ without
      // checking whether the collection root exists.
      return root != null ? root.GetElements(grandchildName) : Array.Empty<XElement>();
    }

    /// <summary>
    /// Changes the order of the grandchildren of the specified parent element. If any grandchild doesn't have the
    /// specified <paramref name="orderingElement"/> element, no re-ordering takes place.
    /// </summary>
    public static void OrderGrandchildrenByElement(this XElement parent, string childName, string grandchildName, string orderingElement)
    {
      // A grandchild missing the ordering element maps to null, which makes the ordering step
      // leave the tree untouched.
      Func<XElement, string> orderingFunc = a => a.GetElement(orderingElement)?.Value;
      parent.OrderGrandchildrenByOrderingFunc(childName, grandchildName, orderingFunc);
    }

    /// <summary>
    /// Changes the order of the grandchildren of the specified parent element. If <paramref name="orderingFunc"/>
    /// returns null for any grandchild, no re-ordering takes place.
    /// </summary>
    private static void OrderGrandchildrenByOrderingFunc(this XElement parent, string childName, string grandchildName, Func<XElement, string> orderingFunc)
    {
      var root = parent.GetElement(childName);
      if (root == null)
        return;

      // Materialized with ToList because the elements are detached below and must still be held so
      // they can be added back.
      var grandchildren = parent.GetGrandchildren(childName, grandchildName).ToList();
      if (grandchildren.None())
        return;

      // All-or-nothing: one null key stops the method before anything is removed, so the tree is
      // never left with only some of its grandchildren.
      if (grandchildren.Any(a => orderingFunc.Invoke(a) == null))
        return;

      // Detaches every grandchild, then appends them in ascending key order using the default
      // culture-sensitive string comparer. Example: keys "b", "a", "c" come back as "a", "b", "c";
      // because they are appended, any other children of the root now come before them.
      grandchildren.Remove();
      // ReSharper disable once PossibleNullReferenceException
      root.Add(grandchildren.OrderBy(orderingFunc));
    }

    public static IEnumerable<XElement> GetMeasures(this XElement parent) => parent.GetGrandchildren("Measures", "Measure");

    public static IEnumerable<XElement> GetMeasureGroups(this XElement parent) => parent.GetGrandchildren("MeasureGroups", "MeasureGroup");

    public static XElement GetMeasureGroup(this XElement cube, string measureGroup) => cube.GetMeasureGroups().FirstOrDefault(d => d.GetId().Value == measureGroup);

    public static IEnumerable<XElement> GetHierarchies(this XElement parent) => parent.GetGrandchildren(HierarchiesRootElementName, HierarchyElementName);

    public static XElement GetHierarchiesRoot(this XElement parent) => parent.GetElement(HierarchiesRootElementName);

    public static IEnumerable<XElement> GetLevels(this XElement parent) => parent.GetGrandchildren("Levels", "Level");

    public static IEnumerable<XElement> GetTranslations(this XElement parent) => parent.GetGrandchildren(TranslationsRootElementName, TranslationElementName);

    public static XElement GetTranslationsRoot(this XElement parent) => parent.GetElement(TranslationsRootElementName);

    public static IEnumerable<XElement> GetAttributes(this XElement parent) => parent.GetGrandchildren(AttributesRootElementName, AttributeElementName);

    public static XElement GetDimensionAttribute(this XElement parent, string attribute) => parent.GetAttributes().FirstOrDefault(a => a.GetId().Value == attribute);

    public static IEnumerable<XElement> GetAttributeRelationships(this XElement parent) => parent.GetGrandchildren(AttributeRelationshipsRootElementName, AttributeRelationshipElementName);

    /// <summary>
    /// Looks up a relationship by its AttributeID text, not by ID.
    /// </summary>
    public static XElement GetAttributeRelationship(this XElement parent, string attribute) => parent.GetAttributeRelationships().FirstOrDefault(r => r.GetAttributeId().Value == attribute);

    public static IEnumerable<XElement> GetPartitions(this XElement parent) => parent.GetGrandchildren("Partitions", "Partition");

    public static IEnumerable<XElement> GetKeyColumns(this XElement parent) => parent.GetGrandchildren("KeyColumns", "KeyColumn");

    /// <summary>
    /// Reads Alter/Object/DatabaseID, the reference to the database being altered, rather than its
    /// ObjectDefinition.
    /// </summary>
    public static XElement GetDatabaseIdFromAlter(this XDocument doc) => doc.Safe(e => e.GetElement("Alter")).Safe(e => e.GetElement("Object")).Safe(e => e.GetElement("DatabaseID"));

    /// <summary>
    /// Starts at the document's Alter element directly, for scripts without a Batch wrapper;
    /// GetDatabaseFromAlterBatch expects Batch/Alter instead.
    /// </summary>
    public static XElement GetDatabaseFromAlter(this XDocument doc) => GetDatabaseFromAlterOrCreate(doc, "Alter");

    private static XElement GetDatabaseFromAlterBatch(this XDocument doc) => DatabaseFromBatch(doc, "Alter");

    public static XElement GetDatabaseFromCreateBatch(this XDocument doc) => DatabaseFromBatch(doc, "Create");

    private static XElement DatabaseFromBatch(XDocument doc, string alterOrCreate) => GetDatabaseFromAlterOrCreate(doc.GetElement("Batch"), alterOrCreate);

    /// <summary>
    /// Shared path for both script kinds: the given Alter or Create element, then ObjectDefinition,
    /// then Database, with each step chained through Safe.
    /// </summary>
    private static XElement GetDatabaseFromAlterOrCreate(XContainer batch, string alterOrCreate) => batch.Safe(e => e.GetElement(alterOrCreate)).Safe(e => e.GetElement("ObjectDefinition")).Safe(e => e.GetElement("Database"));

    public static XElement GetId(this XElement element) => element.GetElement("ID");

    public static XElement GetAttributeId(this XElement element) => element.GetElement("AttributeID");

    public static XElement GetName(this XElement element) => element.GetElement("Name");

    public static XElement GetDescription(this XElement element) => element.GetElement("Description");

    public static XElement GetUsage(this XElement element) => element.GetElement("Usage");

    /// <summary>
    /// A key column keeps its column reference under Source/ColumnID.
    /// </summary>
    public static XElement GetKeyColumnId(this XElement element) => element.GetElement("Source").GetElement("ColumnID");

    public static XElement GetKeyColumn(this XElement element, string columnId) => element.GetKeyColumns().FirstOrDefault(c => c.GetKeyColumnId().Value == columnId);

    public static XElement GetPartitionSource(this XElement partition) => partition.GetElement("Source");

    /// <summary>
    /// Scans the dimension's attributes in document order and takes the first key-column table ID
    /// left after NotNull; First throws InvalidOperationException when none is found, whereas the
    /// per-attribute helper uses FirstOrDefault.
    /// </summary>
    public static string GetDimensionDsvTableName(this XElement dimension) => dimension.GetAttributes().Select(GetAttributeDsvTableName).NotNull().First();

    private static string GetAttributeDsvTableName(XElement attribute) => attribute.GetKeyColumns().Select(GetDataItemDsvTableName).NotNull().FirstOrDefault();

    /// <summary>
    /// Same approach for measure groups: the first table ID found among the measures, with First
    /// throwing when there is none.
    /// </summary>
    public static string GetMeasureGroupDsvTableName(this XElement measureGroup) => measureGroup.GetMeasures().Select(GetMeasureDsvTableName).NotNull().First();

    /// <summary>
    /// A measure's column binding is its Source element, whose own Source holds TableID, hence the
    /// path Measure/Source/Source/TableID.
    /// </summary>
    private static string GetMeasureDsvTableName(XElement measure) => GetDataItemDsvTableName(measure.GetElement("Source"));

    /// <summary>
    /// The null-conditional steps make a missing column, Source or TableID give null instead of
    /// throwing.
    /// </summary>
    private static string GetDataItemDsvTableName(XElement column) => column?.GetElement("Source")?.GetElement("TableID")?.Value;
  }
}
