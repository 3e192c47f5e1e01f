/*
 * Reads a small Analysis Services database, built in memory with AMO, through CubeModelLoader and
 * checks the model it produces. Cube() builds a data source view with Customer and Sales tables.
 * It adds a Customer dimension with a key attribute, a hidden attribute and one hierarchy. It adds
 * a Sales measure group with a sum and a count measure, related to Customer by key. The loader
 * gets the server through a connection stub and pass-through converters for table ids and column
 * names, so the result carries the names from the view.
 */
using System.Data;
using System.Linq;
using Microsoft.AnalysisServices;
using ObmeDor.Core.Analytics;
using ObmeDor.MigrationAssistant.CubeSettings;
using ObmeDor.MigrationAssistant.CubeXpress;
using Xunit;
using AttributeDisplayType = ObmeDor.Core.Analytics.AttributeDisplayType;

namespace ObmeDor.MigrationAssistant.Tests
{
    // A CubeXpress cube (an AMO database: data source view, a Customer dimension, a Sales measure group related to it)
    // read by the import into the model information the import jobs build pipelines from.
    public class CubeModelLoaderTests
    {
        [Fact]
        public void Cube_is_read_with_its_dimensions_measures_and_relationships()
        {
            // Reads database Sales with locale 1033, so the dimension caption comes from the 1033
            // translation.
            var model = new CubeModelLoader(new Connection(Cube()), "Sales", 1033).LoadCubeModel(new TableIds(), new ColumnNames());

            var dimension = Assert.Single(model.Dimensions);
            // The table id is dbo with Customer, the DbTableName value, not the view's table id
            // dbo_Customer.
            Assert.Equal(("Customer", "Kunde", new CxTableId("dbo", "Customer")), (dimension.Name, dimension.Caption, dimension.DsvTableId));
            var key = dimension.Attributes.Single(a => a.IsKeyAttribute);
            Assert.Equal(new[] { "CustomerId" }, key.KeyColumns);
            Assert.Equal("CustomerName", key.NameColumn);
            // The key attribute is read as MemberProperty. Internal, whose attribute hierarchy is
            // disabled and hidden, is read as Drillthrough.
            Assert.Equal(AttributeDisplayType.MemberProperty, key.AttributeDisplayType);
            Assert.Equal(AttributeDisplayType.Drillthrough, dimension.Attributes.Single(a => a.Name == "Internal").AttributeDisplayType);
            // The single hierarchy has one level, which is the key attribute.
            Assert.Equal(new[] { ("Customer", true) }, Assert.Single(dimension.Hierarchies).Levels.Select(l => (l.Name, l.IsKeyAttribute)));

            var group = Assert.Single(model.MeasureGroups);
            Assert.Equal(new CxTableId("dbo", "Sales"), group.DsvTableId);
            // The count measure is bound by row, so it has no source column. It is read with Sum
            // aggregation and flagged as a count measure.
            Assert.Equal(new[] { ("Amount", "Amount", MeasureAggregationType.Sum, false), ("Rows", null, MeasureAggregationType.Sum, true) },
                group.Measures.Select(m => (m.Name, m.SourceColumn, m.AggregationType, m.IsCountMeasure)));
            var relationship = Assert.Single(group.Relationships);
            Assert.Equal("Customer", relationship.DimensionId);
            // The foreign key column is the measure group attribute's key column on the Sales
            // table.
            Assert.Equal(new[] { "CustomerId" }, relationship.ForeignKeyColumns);
            // Tables are listed with the dimension table first, then the measure group table.
            Assert.Equal(new[] { new CxTableId("dbo", "Customer"), new CxTableId("dbo", "Sales") }, model.Tables.Select(t => t.TableId));
        }

        [Fact]
        public void An_attribute_without_a_name_column_is_read_with_no_name_column()
        {
            var server = Cube();
            // Adds a non-key attribute bound to the Secret column and gives it no NameColumn.
            var region = server.Databases.FindByName("Sales").Dimensions.FindByName("Customer").Attributes.Add("Region");
            region.KeyColumns.Add(new DataItem(new ColumnBinding("dbo_Customer", "Secret")));

            var model = new CubeModelLoader(new Connection(server), "Sales", 1033).LoadCubeModel(new TableIds(), new ColumnNames());

            var attribute = Assert.Single(model.Dimensions).Attributes.Single(a => a.Name == "Region");
            Assert.Equal(new[] { "Secret" }, attribute.KeyColumns);
            // With no name column the result is null; the key column is not reused as the name.
            Assert.Null(attribute.NameColumn);
        }

        /// <summary>
        /// Builds a fresh, unconnected server on each call, so a test can change it before reading.
        /// </summary>
        private static Server Cube()
        {
            var server = new Server();
            var database = server.Databases.Add("Sales");
            database.DataSources.Add("Warehouse");
            var dsv = database.DataSourceViews.Add("Dsv");
            dsv.Schema.Tables.Add(Table("dbo_Customer", "Customer", "CustomerId", "CustomerName", "Secret"));
            dsv.Schema.Tables.Add(Table("dbo_Sales", "Sales", "CustomerId", "Amount"));

            var customer = database.Dimensions.Add("Customer");
            customer.DataSourceView = dsv;
            customer.Translations.Add(new Translation(1033, "Kunde"));
            var key = customer.Attributes.Add("Customer");
            key.Usage = AttributeUsage.Key;
            key.KeyColumns.Add(new DataItem(new ColumnBinding("dbo_Customer", "CustomerId")));
            key.NameColumn = new DataItem(new ColumnBinding("dbo_Customer", "CustomerName"));
            var hidden = customer.Attributes.Add("Internal");
            // Disabling and hiding the attribute hierarchy is what makes this attribute read as
            // Drillthrough in the first test.
            hidden.AttributeHierarchyEnabled = hidden.AttributeHierarchyVisible = false;
            hidden.KeyColumns.Add(new DataItem(new ColumnBinding("dbo_Customer", "Secret")));
            hidden.NameColumn = new DataItem(new ColumnBinding("dbo_Customer", "Secret"));
            var hierarchy = customer.Hierarchies.Add("Customers");
            // The level refers to the key attribute by its ID.
            hierarchy.Levels.Add("Customer").SourceAttributeID = key.ID;

            var cube = database.Cubes.Add("Sales");
            cube.DataSourceView = dsv;
            cube.Dimensions.Add(new CubeDimension("Customer", "Customer", customer.ID));
            var sales = cube.MeasureGroups.Add("Sales");
            sales.Measures.Add(new Measure("Amount", "Amount") { Source = new DataItem(new ColumnBinding("dbo_Sales", "Amount")), AggregateFunction = AggregationFunction.Sum });
            // A RowBinding source on a Count aggregate makes this the row-count measure.
            sales.Measures.Add(new Measure("Rows", "Rows") { Source = new DataItem(new RowBinding("dbo_Sales")), AggregateFunction = AggregationFunction.Count });
            var byCustomer = new RegularMeasureGroupDimension("Customer");
            sales.Dimensions.Add(byCustomer);
            // Links the measure group to Customer's key attribute, joined on the Sales table's
            // CustomerId.
            var keyLink = new MeasureGroupAttribute(key.ID);
            byCustomer.Attributes.Add(keyLink);
            keyLink.KeyColumns.Add(new DataItem(new ColumnBinding("dbo_Sales", "CustomerId")));
            return server;
        }

        /// <summary>
        /// The DataTable name is the view's table id. The DbTableName extended property holds the
        /// table name the loader reports. All columns are strings because only names are read.
        /// </summary>
        private static DataTable Table(string id, string name, params string[] columns)
        {
            var table = new DataTable(id);
            table.ExtendedProperties["DbTableName"] = name;
            foreach (var column in columns) table.Columns.Add(column, typeof(string));
            return table;
        }

        /// <summary>
        /// Hands the loader the in-memory server instead of opening a connection.
        /// </summary>
        private class Connection : IAmoServerConnectionProvider
        {
            private readonly Server server;
            public Connection(Server server) => this.server = server;
            public Server CreateAmoServerConnection() => server;
        }

        private class TableIds : IStagingTableIdToNamedTableIdConverter
        {
            /// <summary>
            /// Passes the staging table's schema and table references straight through as the table
            /// id.
            /// </summary>
            public CxTableId Convert(StagingTableId id) => new(id.SerializableSourceSchemaRef, id.SerializableSourceTableRef);
        }

        private class ColumnNames : ITableColumnNameProvider
        {
            /// <summary>
            /// Column names come back unchanged.
            /// </summary>
            public string GetColumnName(string columnName, CxTableId tableId) => columnName;
        }
    }
}
