/*
 * Reads an Analysis Services database through AMO and turns its first data source view, all of its
 * dimensions and the measure groups of its first cube into one CubeModelInformation. LoadCubeModel
 * opens a server connection and drives three builders. DSV tables become column lists sorted by
 * their extended-property markers, dimensions become attribute and hierarchy lists, and measure
 * groups become measures plus relationships to dimensions. Each table reference is mapped to a
 * CxTableId through the supplied converter, and each column name goes through the column name
 * provider. Captions are picked by the language id given at construction.
 */
using System;
using System.Data;
using System.Linq;
using Microsoft.AnalysisServices;
using Pelvazo.Exceptions;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Relational;
using ObmeDor.MigrationAssistant.CubeModel;
using ObmeDor.MigrationAssistant.CubeSettings;
using Pelvazo.Text;
using AmoOrderBy = Microsoft.AnalysisServices.OrderBy;
using Database = Microsoft.AnalysisServices.Database;
using DataColumn = System.Data.DataColumn;
using DataType = ObmeDor.Core.Relational.DataType;
using Table = System.Data.DataTable;

namespace ObmeDor.MigrationAssistant.CubeXpress
{
    public class CubeModelLoader
    {
        /// <summary>
        /// One shared instance serves the static helpers that read hierarchy and dimension
        /// annotations.
        /// </summary>
        private static readonly ModelComponentAnnotationLoader ModelComponentAnnotationLoader = new ModelComponentAnnotationLoader();

        private IAmoServerConnectionProvider m_ConnectionProvider;
        private string m_DatabaseName;
        /// <summary>
        /// Locale id with two uses: it selects the translation used as a caption, and it is the
        /// numeric suffix a caption column must carry, as in "_Caption_1033" for 1033.
        /// </summary>
        private int m_LanguageId;
        private const string DateValueColumnSuffix = "_DateValue";
        /// <summary>
        /// A lookup column name holds the fact column and the dimension table id joined by this
        /// separator, e.g. "CustomerKey - DimCustomer".
        /// </summary>
        private const string DimensionFkLookupSeparator = " - ";
        private const string DsvSpecialColumnTypeKey = "SpecialColumnType";
        private const string DsvCalculationTypeKey = "ComputedCalcType";
        private const string DsvStagingComputedExpressionKey = "StagingComputedExpression";
        private const string DsvComputedColumnExpressionKey = "ComputedColumnExpression";
        private const string DsvSchemaNameKey = "DbSchemaName";
        private const string DsvTableNameKey = "DbTableName";
        /// <summary>
        /// A hierarchy annotated with this key stands for an attribute's own hierarchy. It is not
        /// imported as a user hierarchy and only affects that attribute's display type.
        /// </summary>
        private const string AttributeHierarchyIdKey = "AttributeHierarchyId";
        private const string LiteModeKey = "CubeUtls.LiteMode";
        private const string DefaultSchema = "dbo";

        public CubeModelLoader(IAmoServerConnectionProvider connectionProvider, string databaseName, int lcid)
        {
            m_ConnectionProvider = connectionProvider;
            m_DatabaseName = databaseName;
            m_LanguageId = lcid;
        }

        public CubeModelInformation LoadCubeModel(IStagingTableIdToNamedTableIdConverter tableIdConverter, ITableColumnNameProvider columnNameProvider)
        {
            // Every sequence is materialized with ToArray or ToList before this block ends, so no
            // deferred query runs after the server object is disposed.
            using (var server = m_ConnectionProvider.CreateAmoServerConnection())
            {
                // Verification comes before any database lookup.
                new CubeConnectionVerifier().VerifyConnectionValid(server, m_DatabaseName);

                var database = server.Databases.FindByName(m_DatabaseName);
                // Only the first cube is read, and First throws if the database has no cube.
                var cube = database.Cubes.Cast<Cube>().First();

                // Tables come from the database's first DSV, while dimensions and measure groups
                // resolve their own tables through their own DSV references.
                var tables = GetDsv(database).Schema.Tables.Cast<Table>().Select(t => CreateDsvTableInformation(t, tableIdConverter, columnNameProvider)).ToArray();
                var dimensions = database.Dimensions.Cast<Dimension>().Select(d => CreateCubeModelDimensionInformation(d, tableIdConverter, columnNameProvider)).ToArray();
                var measureGroups = cube.MeasureGroups.Cast<MeasureGroup>().Select(m => CreateCubeModelMeasureGroupInformation(m, tableIdConverter, columnNameProvider)).ToArray();

                return new CubeModelInformation(tables, dimensions, measureGroups);
            }
        }

        private static DataSourceView GetDsv(Database db)
        {
            return db.DataSourceViews.Cast<DataSourceView>().First();
        }

        private CubeModelDsvTableInformation CreateDsvTableInformation(Table dsvTable, IStagingTableIdToNamedTableIdConverter tableIdConverter, ITableColumnNameProvider columnNameProvider)
        {
            // The schema and table names come from the DSV extended properties, with fallbacks,
            // and are converted into the id that every column of this table is resolved against.
            var tableId = tableIdConverter.Convert(new StagingTableId { SerializableSourceSchemaRef = SchemaName(dsvTable), SerializableSourceTableRef = TableName(dsvTable) });
            var columns = dsvTable.Columns.Cast<DataColumn>().ToArray();

            // Each column appears in columnInformation, and a column may also appear in one of the
            // filtered lists built from it.
            var columnInformation = columns.Select(c => CreateDsvColumnInformation(c, tableId, columnNameProvider)).ToArray();
            var captionColumns = columns.Where(IsCaptionColumnForChosenLanguage).Select(c => CreateStagingCalculatedColumnInformation(c, tableId, columnNameProvider));
            var dsvCalculatedColumns = columns.Where(IsDsvCalculatedColumn).Select(c => CreateDsvCalculatedColumnInformation(c, tableId, columnNameProvider));
            // Caption columns for the chosen language come before DSV calculated columns in the
            // combined list.
            var calculatedColumns = captionColumns.Concat(dsvCalculatedColumns).ToArray();

            var dateValueColumns = columns.Where(IsDateValueColumn).Select(c => CreateDateValueColumnInformation(c, tableId, columnNameProvider)).ToArray();
            var dimensionFkColumns = columns.Where(IsDimensionFkLookupColumn).Select(c => CreateDimensionFkColumnInformation(c, tableId, columnNameProvider)).ToArray();

            return new CubeModelDsvTableInformation(tableId, columnInformation, calculatedColumns, dateValueColumns, dimensionFkColumns);
        }

        private CubeModelDimensionInformation CreateCubeModelDimensionInformation(Dimension dimension, IStagingTableIdToNamedTableIdConverter tableIdConverter, ITableColumnNameProvider columnNameProvider)
        {
            // A dimension whose table can't be found aborts the whole load with
            // DsvTableNotFoundException.
            var dimensionTable = GetDsvTable(dimension) ?? throw new DsvTableNotFoundException("Couldn't find dsv table for dimension " + dimension.Name);

            var dimensionTableId = tableIdConverter.Convert(new StagingTableId { SerializableSourceSchemaRef = SchemaName(dimensionTable), SerializableSourceTableRef = TableName(dimensionTable) });
            // Reads the lite-mode flag from the dimension's annotations.
            var liteMode = ModelComponentAnnotationLoader.GetAnnotation<bool>(dimension, LiteModeKey);

            var cubeModelAttributeInformations = dimension.Attributes.Cast<DimensionAttribute>().Select(a => CreateCubeModelAttributeInformation(a, dimensionTableId, columnNameProvider));
            // Hierarchies that carry an attribute-hierarchy annotation are filtered out here;
            // GetAttributeHierarchy finds them later to classify their attribute.
            var cubeModelHierarchyInformations = dimension.Hierarchies.Cast<Hierarchy>().Where(ShouldImportHierarchy).Select(CreateCubeModelHierarchyInformation);

            var caption = GetCaption(dimension.Translations);

            return new CubeModelDimensionInformation(dimension.ID, dimension.Name, caption, dimensionTableId, liteMode, cubeModelAttributeInformations.ToList(), cubeModelHierarchyInformations.ToList());
        }

        private static bool ShouldImportHierarchy(Hierarchy hierarchy)
        {
            return ModelComponentAnnotationLoader.GetAnnotation<string>(hierarchy, AttributeHierarchyIdKey) == null;
        }

        private string GetCaption(TranslationCollection translations)
        {
            // Returns null when there is no translation for the chosen language.
            return translations.FindByLanguage(m_LanguageId)?.Caption;
        }

        private static string DsvColumnSpecialColumnType(DataColumn column)
        {
            return GetExtendedProperty(column, DsvSpecialColumnTypeKey);
        }

        private static string CalculationType(DataColumn column)
        {
            return GetExtendedProperty(column, DsvCalculationTypeKey);
        }

        /// <summary>
        /// Three conditions must all hold. For lcid 1033, a column "Product_Caption_1033" with type
        /// CaptionColumn and calc StagingCalc matches, while "Product_Caption_1031" does not.
        /// </summary>
        private bool IsCaptionColumnForChosenLanguage(DataColumn column) => DsvColumnSpecialColumnType(column) == "CaptionColumn" && CalculationType(column) == "StagingCalc" && column.ColumnName.EndsWith($"_Caption_{m_LanguageId}", StringComparison.OrdinalIgnoreCase);
        /// <summary>
        /// The two lite-mode helper columns are DsvCalc columns but are kept out of the calculated
        /// list.
        /// </summary>
        private static bool IsDsvCalculatedColumn(DataColumn column) => CalculationType(column) == "DsvCalc" && !IsLiteModeCalculation(column);
        private static bool IsLiteModeCalculation(DataColumn column) => column.ColumnName is "_Pelvazo_LiteMode" or "_Pelvazo_LiteMode_Key";
        private static bool IsDateValueColumn(DataColumn column) => DsvColumnSpecialColumnType(column) == "DateTruncated" && column.ColumnName.EndsWith(DateValueColumnSuffix, StringComparison.OrdinalIgnoreCase);
        /// <summary>
        /// The name must split into exactly two parts, so a name containing the separator twice is
        /// not treated as a lookup.
        /// </summary>
        private static bool IsDimensionFkLookupColumn(DataColumn column) => (DsvColumnSpecialColumnType(column) is "DimensionFk" or "DimensionReferenceFk") && column.ColumnName.Split(DimensionFkLookupSeparator).Length == 2;

        private static CubeModelDsvColumnInformation CreateDsvColumnInformation(DataColumn column, CxTableId tableId, ITableColumnNameProvider columnNameProvider)
        {
            var specialColumnType = GetExtendedProperty(column, DsvSpecialColumnTypeKey);
            // May be null when the data type can't be determined.
            var dataType = GetDsvDataType(column);

            return new CubeModelDsvColumnInformation(columnNameProvider.GetColumnName(column.ColumnName, tableId), dataType, specialColumnType);
        }

        private static CubeModelCalculatedColumnInformation CreateStagingCalculatedColumnInformation(DataColumn column, CxTableId tableId, ITableColumnNameProvider columnNameProvider)
        {
            // Staging caption columns keep their expression under a different property key than
            // DSV calculated columns use.
            var computedColumnExpression = GetExtendedProperty(column, DsvStagingComputedExpressionKey);

            return new CubeModelCalculatedColumnInformation(columnNameProvider.GetColumnName(column.ColumnName, tableId), computedColumnExpression);
        }

        private static CubeModelCalculatedColumnInformation CreateDsvCalculatedColumnInformation(DataColumn column, CxTableId tableId, ITableColumnNameProvider columnNameProvider)
        {
            var computedColumnExpression = GetExtendedProperty(column, DsvComputedColumnExpressionKey);

            return new CubeModelCalculatedColumnInformation(columnNameProvider.GetColumnName(column.ColumnName, tableId), computedColumnExpression);
        }

        private static CubeModelDateValueColumnInformation CreateDateValueColumnInformation(DataColumn column, CxTableId tableId, ITableColumnNameProvider columnNameProvider)
        {
            // For "OrderDate_DateValue" the source column passed on is "OrderDate". Only the last
            // occurrence of the suffix is replaced, so a name that contains it earlier keeps that
            // part.
            var tableColumnName = column.ColumnName.ReplaceLastOccurrence(DateValueColumnSuffix, "");

            return new CubeModelDateValueColumnInformation(columnNameProvider.GetColumnName(column.ColumnName, tableId), tableColumnName);
        }

        private static CubeModelDsvLookupInformation CreateDimensionFkColumnInformation(DataColumn column, CxTableId tableId, ITableColumnNameProvider columnNameProvider)
        {
            // IsDimensionFkLookupColumn has already made sure this gives exactly two parts. For
            // "CustomerKey - DimCustomer", the table column is "CustomerKey" and the dimension
            // table id is "DimCustomer".
            var split = column.ColumnName.Split(DimensionFkLookupSeparator);

            var tableColumnName = split[0];
            var dimensionTableId = split[1];

            // The dimension table id is passed on as raw text from the column name, not converted
            // through tableIdConverter.
            return new CubeModelDsvLookupInformation(columnNameProvider.GetColumnName(column.ColumnName, tableId), dimensionTableId, tableColumnName);
        }

        private CubeModelAttributeInformation CreateCubeModelAttributeInformation(DimensionAttribute attribute, CxTableId tableId, ITableColumnNameProvider columnNameProvider)
        {
            var caption = GetCaption(attribute.Translations);
            return new CubeModelAttributeInformation
            (
                attribute.ID,
                attribute.Name,
                caption,
                GetAttributeDisplayType(attribute),
                GetAttributeOrderBy(attribute),
                GetNameColumn(attribute, tableId, columnNameProvider),
                GetAttributeKeys(attribute, tableId, columnNameProvider),
                IsKeyAttribute(attribute)
            );
        }

        private static string GetNameColumn(DimensionAttribute attribute, CxTableId tableId, ITableColumnNameProvider columnNameProvider)
        {
            // Returns null when there is no name column, or when its source is not a column
            // binding.
            if (!(attribute.NameColumn?.Source is ColumnBinding nameColumn)) return null;

            return columnNameProvider.GetColumnName(nameColumn.ColumnID, tableId);
        }

        private static string[] GetAttributeKeys(DimensionAttribute attribute, CxTableId tableId, ITableColumnNameProvider columnNameProvider)
        {
            // Cast makes a key source that isn't a ColumnBinding throw, whereas the measure-group
            // overload skips such sources with OfType. Data-source key columns are left out in
            // both.
            return attribute.KeyColumns.Cast<DataItem>().Select(k => k.Source).Cast<ColumnBinding>().Where(c => c.ColumnID != "Pelvazo_DataSource").Select(c => columnNameProvider.GetColumnName(c.ColumnID, tableId)).ToArray();
        }

        private static bool IsKeyAttribute(DimensionAttribute attribute) => attribute.Usage == AttributeUsage.Key;

        private CubeModelHierarchyInformation CreateCubeModelHierarchyInformation(Hierarchy hierarchy)
        {
            var caption = GetCaption(hierarchy.Translations);
            // Level order is kept as defined in the hierarchy.
            var levels = hierarchy.Levels.Cast<Level>().Select(CreateCubeModelHierarchyLevelInformation).ToArray();
            return new CubeModelHierarchyInformation(hierarchy.Name, caption, levels);

        }

        private static CubeModelHierarchyLevelInformation CreateCubeModelHierarchyLevelInformation(Level level)
        {
            // The level is flagged when its source attribute is the dimension key.
            return new CubeModelHierarchyLevelInformation(level.Name, level.SourceAttributeID, level.SourceAttribute.Usage == AttributeUsage.Key);
        }

        private CubeModelMeasureGroupInformation CreateCubeModelMeasureGroupInformation(MeasureGroup measureGroup, IStagingTableIdToNamedTableIdConverter tableIdConverter, ITableColumnNameProvider columnNameProvider)
        {
            // A measure group with no measures has no table and aborts the load here.
            var measureGroupTable = GetDsvTable(measureGroup) ?? throw new DsvTableNotFoundException("Couldn't find dsv table for measure group " + measureGroup.Name);

            var measureGroupTableId = tableIdConverter.Convert(new StagingTableId { SerializableSourceSchemaRef = SchemaName(measureGroupTable), SerializableSourceTableRef = TableName(measureGroupTable) });
            var cubeModelMeasureInformations = measureGroup.Measures.Cast<Measure>().Select(m => CreateCubeModelMeasureInformation(m, measureGroupTableId, columnNameProvider)).ToArray();
            // Only regular dimension relationships are kept; other relationship kinds in the
            // measure group are dropped.
            var cubeModelRelationshipInformations = measureGroup.Dimensions.OfType<RegularMeasureGroupDimension>().Select(d => CreateRelationshipInformation(d, measureGroupTableId, columnNameProvider)).ToArray();

            var caption = GetCaption(measureGroup.Translations);

            return new CubeModelMeasureGroupInformation(measureGroup.ID, measureGroup.Name, caption, measureGroupTableId, cubeModelMeasureInformations, cubeModelRelationshipInformations);
        }

        private static CubeModelRelationshipInformation CreateRelationshipInformation(RegularMeasureGroupDimension dimensionRef, CxTableId tableId, ITableColumnNameProvider columnNameProvider)
        {
            var attribute = GetKeyAttribute(dimensionRef);
            var attributeKeys = GetAttributeKeys(attribute, tableId, columnNameProvider);

            var cubeDimension = dimensionRef.CubeDimension;
            // The attribute keys are the fact-table columns that join to the dimension's key
            // attribute, resolved against the measure group's table.
            return new CubeModelRelationshipInformation(cubeDimension.ID, cubeDimension.Name, cubeDimension.DimensionID, attributeKeys);
        }

        private static MeasureGroupAttribute GetKeyAttribute(RegularMeasureGroupDimension measureGroupDimension)
        {
            // First throws if the relationship has no attribute whose usage is Key.
            return measureGroupDimension.Attributes.Cast<MeasureGroupAttribute>().First(a => IsKeyAttribute(a.Attribute));
        }

        private static string[] GetAttributeKeys(MeasureGroupAttribute attribute, CxTableId tableId, ITableColumnNameProvider columnNameProvider)
        {
            return attribute.KeyColumns.Cast<DataItem>().Select(k => k.Source).OfType<ColumnBinding>().Where(c => c.ColumnID != "Pelvazo_DataSource").Select(c => columnNameProvider.GetColumnName(c.ColumnID, tableId)).ToArray();
        }

        private CubeModelMeasureInformation CreateCubeModelMeasureInformation(Measure measure, CxTableId tableId, ITableColumnNameProvider columnNameProvider)
        {
            var caption = GetCaption(measure.Translations);

            // Null when the measure's source is not a column binding, e.g. a row binding used for
            // counts.
            var sourceColumn = MeasureSourceColumn(measure, tableId, columnNameProvider);
            return new CubeModelMeasureInformation
            (
                measure.ID,
                measure.Name,
                caption,
                sourceColumn,
                GetAggregationType(measure),
                IsCountMeasure(measure)
            );
        }

        private static string MeasureSourceColumn(Measure measure, CxTableId tableId, ITableColumnNameProvider columnNameProvider)
        {
            if (!(measure.Source.Source is ColumnBinding source)) return null;

            return columnNameProvider.GetColumnName(source.ColumnID, tableId);
        }

        /// <summary>
        /// Count is carried as this separate flag, because GetAggregationType maps it to Sum.
        /// </summary>
        private static bool IsCountMeasure(Measure measure) => measure.AggregateFunction == AggregationFunction.Count;

        private static MeasureAggregationType GetAggregationType(Measure measure)
        {
            // Only Sum, Min and Max map directly. Count, Distinct Count and others fall back to
            // Sum, so a Count measure comes out as Sum with IsCountMeasure true.
            switch (measure.AggregateFunction)
            {
                case AggregationFunction.Sum: return MeasureAggregationType.Sum;
                case AggregationFunction.Min: return MeasureAggregationType.Min;
                case AggregationFunction.Max: return MeasureAggregationType.Max;
                default: return MeasureAggregationType.Sum;
            }
        }

        private static AttributeDisplayType GetAttributeDisplayType(DimensionAttribute? dimensionAttribute)
        {
            // Checks run in order and the first match wins. An attribute with both hierarchy flags
            // false is Drillthrough, whatever its usage.
            if (dimensionAttribute is { AttributeHierarchyEnabled: false, AttributeHierarchyVisible: false })
                return AttributeDisplayType.Drillthrough;

            // An enabled attribute with an annotated hierarchy of its own is shown as a Hierarchy.
            if (GetAttributeHierarchy(dimensionAttribute) is not null && dimensionAttribute.AttributeHierarchyEnabled)
                return AttributeDisplayType.Hierarchy;

            // A hidden but enabled attribute without its own hierarchy is a member property.
            if (!dimensionAttribute.AttributeHierarchyVisible)
                return AttributeDisplayType.MemberProperty;

            // A visible, enabled Parent attribute becomes a parent-child hierarchy. Otherwise,
            // e.g. a visible Regular attribute with no own hierarchy, the result is
            // MemberProperty.
            if (dimensionAttribute.Usage == AttributeUsage.Parent)
                return AttributeDisplayType.ParentChildHierarchy;

            return AttributeDisplayType.MemberProperty;
        }

        private static Core.Analytics.OrderBy GetAttributeOrderBy(DimensionAttribute? dimensionAttribute)
        {
            // Any order other than Name or Key, such as ordering by another attribute, falls back
            // to Key.
            return dimensionAttribute.OrderBy switch
            {
                AmoOrderBy.Name => Core.Analytics.OrderBy.Name,
                AmoOrderBy.Key => Core.Analytics.OrderBy.Key,
                _ => Core.Analytics.OrderBy.Key
            };
        }

        private static Hierarchy GetAttributeHierarchy(DimensionAttribute attribute)
        {
            var dimension = attribute.Parent;
            // Finds the hierarchy whose annotation names this attribute's ID; null when the
            // attribute has no parent dimension or no such hierarchy exists.
            return dimension?.Hierarchies.Cast<Hierarchy>().FirstOrDefault(h => GetAttributeHierarchyId(h) == attribute.ID);
        }

        private static string GetAttributeHierarchyId(Hierarchy hierarchy)
        {
            return ModelComponentAnnotationLoader.GetAnnotation<string>(hierarchy, AttributeHierarchyIdKey);
        }

        private static Table GetDsvTable(Dimension dimension)
        {
            // The table is taken from the first column-bound key column found across the
            // attributes in collection order. Other attributes are assumed to use the same table.
            var columnBinding = dimension.Attributes.Cast<DimensionAttribute>().SelectMany(d => d.KeyColumns.Cast<DataItem>().Select(c => c.Source)).OfType<ColumnBinding>().FirstOrDefault();
            if (columnBinding == null) return null;

            // DataTableCollection's string indexer returns null for an unknown name, which the
            // caller turns into DsvTableNotFoundException.
            return dimension.DataSourceView.Schema.Tables[columnBinding.TableID];
        }

        private static Table GetDsvTable(MeasureGroup measureGroup)
        {
            if (measureGroup.Measures.Count == 0) return null;

            // Only the first measure's binding decides the table. A column binding and a row
            // binding both carry a TableID; any other binding yields null.
            var binding = measureGroup.Measures.Cast<Measure>().First().Source.Source;

            if (binding is ColumnBinding columnBinding)
            {
                return measureGroup.Parent.DataSourceView.Schema.Tables[columnBinding.TableID];
            }

            if (binding is RowBinding rowBinding)
            {
                return measureGroup.Parent.DataSourceView.Schema.Tables[rowBinding.TableID];
            }

            return null;
        }

        /// <summary>
        /// Falls back to "dbo" when the extended property gives no value, and to the DataTable's
        /// own name in TableName.
        /// </summary>
        private static string SchemaName(Table dataTable) => GetExtendedProperty(dataTable, DsvSchemaNameKey) ?? DefaultSchema;
        private static string TableName(Table dataTable) => GetExtendedProperty(dataTable, DsvTableNameKey) ?? dataTable.TableName;

        private static string GetExtendedProperty(Table dataTable, string propertyName)
        {
            // A null table also gives null here instead of throwing.
            return dataTable?.ExtendedProperties[propertyName].ToStringSafe();
        }

        private static string GetExtendedProperty(DataColumn dataColumn, string propertyName)
        {
            return dataColumn?.ExtendedProperties[propertyName].ToStringSafe();
        }

        private static DataType GetDsvDataType(DataColumn column)
        {
            try
            {
                // Returns null for exceptions where AlwaysThrow is false; other exceptions
                // propagate and abort the load.
                return new DsvDataColumnDataTypeConverter().GetDataType(column);
            }
            catch (Exception ex) when (!ex.AlwaysThrow())
            {
                return null;
            }
        }
    }
}
