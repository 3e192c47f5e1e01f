/*
 * Builds a minimal Analysis Services database definition over a single warehouse table column and
 * wraps it in an alter command. The database holds the given data source, one data source view
 * exposing the table and its one column, and one dimension whose key attribute is bound to that
 * column. The pieces are linked only by fixed identifiers. The view's DataSourceId points at the
 * data source, the dimension source names DsvId, and the key column binding names DsvTableId and
 * DsvColumnId. Any change to these constants must keep every reference in step.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dimensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;
using ObmeDor.Core.Relational;
using ObmeDor.CubeModel;
using ObmeDor.SqlGraph;
using Dimension = ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dimensions.Dimension;
using DimensionAttribute = ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dimensions.DimensionAttribute;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    using DataSource = ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.DataSource;

    public class TestCubeCreator
    {
        private string databaseName;
        private DataSource dataSource;
        private NamedTableId tableId;
        private WarehouseTableColumn warehouseColumn;
        /// <summary>
        /// These identifiers exist only inside the generated definition; the physical schema, table
        /// and column names come from tableId and warehouseColumn.
        /// </summary>
        private const string DsvId = "DSV";
        private const string DsvTableId = "DSV_Table_Name";
        private const string DsvColumnId = "DSV_Column";

        public TestCubeCreator(string databaseName, DataSource dataSource, NamedTableId tableId,
            WarehouseTableColumn warehouseColumn)
        {
            this.databaseName = databaseName;
            this.dataSource = dataSource;
            this.tableId = tableId;
            this.warehouseColumn = warehouseColumn;
        }

        public Alter GenerateAlter()
        {
            var database = CreateDatabase();

            // AllowCreate lets the alter create the database when it does not exist yet. The
            // object tag targets the database by the same id as the definition, which is the
            // database name.
            return new DatabaseAlter
            {
                AllowCreate = true,
                ObjectDefinition = new DatabaseObjectDefinition
                {
                    Database = database
                },
                ObjectTag = new DatabaseObjectTag
                {
                    DatabaseId = database.Id
                }
            };
        }

        private Database CreateDatabase()
        {
            var database = new Database();
            // Id and Name both take the database name, so the object tag built in GenerateAlter
            // names this same database.
            database.Id = databaseName;
            database.Name = databaseName;
            database.DataSourceImpersonationInfo = new DataSourceImpersonationInfo();
            database.Dimensions = new[]
            {
                CreateDimension()
            };

            database.DataSourceViews = new[]
            {
                CreateDsv()
            };

            database.DataSources = new[]
            {
                dataSource
            };

            return database;
        }

        private DataSourceView CreateDsv()
        {
            return new DataSourceView
            {
                DataSourceId = dataSource.Id,
                Id = DsvId,
                Name = DsvId,
                Schema = new DataSourceViewSchema
                {
                    Name = "Schema",
                    Schema = new DataSourceViewXsSchema
                    {
                        Id = DsvId,
                        Element = new DataSourceViewXsElement
                        {
                            Name = DsvId,
                            ComplexType = new DataSourceViewXsTableChoiceComplexType
                            {
                                Choice = new DataSourceViewXsTableChoice
                                {
                                    Elements = new[] { CreateDsvTable() }
                                }
                            }
                        }
                    }
                }
            };
        }

        private DataSourceViewXsTableElement CreateDsvTable()
        {
            // DbSchemaName and DbTableName point at the physical warehouse table. Name is the
            // view-internal id that the attribute's column binding refers to.
            return new DataSourceViewXsTableElement
            {
                DbSchemaName = tableId.Schema,
                DbTableName = tableId.Table,
                FriendlyName = tableId.Table,
                Name = DsvTableId,
                TableType = "Table",
                ComplexType = new DataSourceViewXsColumnSequenceComplexType
                {
                    Sequence = new DataSourceViewXsColumnSequence
                    {
                        Elements = new[]
                        {
                            CreateDsvColumn()
                        }
                    }
                }
            };
        }

        private DataSourceViewXsColumnElement CreateDsvColumn()
        {
            // The column's XML schema type is mapped from the warehouse column's data type through
            // XsDataTypeConverter.
            return new DataSourceViewXsColumnElement
            {
                Name = DsvColumnId,
                DbColumnName = warehouseColumn.Name,
                FriendlyName = warehouseColumn.Name,
                DataType = new XsDataTypeConverter().ToXsDataType(warehouseColumn.DataType).XsName,
            };
        }

        private static Dimension CreateDimension()
        {
            // The dimension reads from the view by DsvId, which must match the Id given to the
            // view in CreateDsv.
            return new Dimension
            {
                Id = "Dim Id",
                Name = "Dim Name",
                Source = new Binding(BindingType.DataSourceViewBinding)
                {
                    DataSourceViewId = DsvId,
                },
                Attributes = new[]
                {
                    CreateAttribute()
                }
            };
        }

        private static DimensionAttribute CreateAttribute()
        {
            // The single attribute is marked as the dimension's key, so its key column is the one
            // bound to the warehouse column.
            return new DimensionAttribute
            {
                Id = "Att Id",
                Name = "Att Name",
                Usage = DimensionAttributeUsage.Key,
                AttributeHierarchyEnabled = true,
                AttributeHierarchyVisible = true,
                AttributeType = AttributeType.Other,
                KeyColumns = new[]
                {
                    CreateAttributeKeyColumn()
                }
            };
        }

        private static DataItem CreateAttributeKeyColumn()
        {
            // TableId and ColumnId must equal the Name values given to the view table and column,
            // or the binding points at nothing.
            return new DataItem()
            {
                DataType = CubeDataType.BigInt,
                Source = new Binding(BindingType.ColumnBinding)
                {
                    TableId = DsvTableId,
                    ColumnId = DsvColumnId
                }
            };
        }
    }
}
