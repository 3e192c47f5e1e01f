/*
 * Exercises Tableau data source and workbook rewriting. TableauDatasource.FromBytes picks the
 * format from the file name: .tds is read as plain XML and .tdsx as a zip whose .tds entry is
 * read. It exposes the named connection's caption, database, server and table list. Update points
 * that connection at a DatasourceWarehouseInformation while keeping the repository id and the
 * other package entries. PublishedWorkbookUpdater.UpdateWorkbook maps each published data source's
 * repository id to a new one and returns either the rewritten XML or every data source it could
 * not map.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using ObmeDor.Tableau.Server;
using Pelvazo.Collections;
using Xunit;

namespace ObmeDor.Tableau.Tests
{
    public class DocumentTests
    {
        /// <summary>
        /// The Region table name holds a doubled closing bracket: '[sales]].x]' is expected to read
        /// back as the schema "sales].x", so ']]' inside brackets stands for one ']'.
        /// </summary>
        internal const string Tds = @"<?xml version='1.0' encoding='utf-8' ?>
<datasource formatted-name='federated.1' inline='true' version='18.1'>
  <repository-location id='SalesDs' path='/datasources' revision='1.0' />
  <connection class='federated'>
    <named-connections>
      <named-connection caption='old-server' name='sqlserver.1'>
        <connection authentication='sqlserver' class='sqlserver' dbname='OldDb' server='old-server' username='old' />
      </named-connection>
    </named-connections>
    <relation join='inner' type='join'>
      <clause type='join'><expression op='=' /></clause>
      <relation connection='sqlserver.1' name='Sales' table='[dbo].[Sales]' type='table' />
      <relation connection='sqlserver.1' name='Region' table='[sales]].x].[Region]' type='table' />
    </relation>
  </connection>
</datasource>";

        /// <summary>
        /// The argument order is server, caption, database, user, as the assertions after Update
        /// show: "wh.example" becomes the server and "Warehouse" the caption.
        /// </summary>
        private static readonly DatasourceWarehouseInformation Warehouse = new DatasourceWarehouseInformation("wh.example", "Warehouse", "Dw", "reader");

        /// <summary>
        /// Single throws unless the XML holds exactly one named-connection, so each caller also
        /// checks that rewriting did not add or drop one.
        /// </summary>
        private static XElement NamedConnection(string tds) => XElement.Parse(tds).Descendants("named-connection").Single();

        [Fact]
        public void A_tds_data_source_is_read_and_pointed_at_the_warehouse()
        {
            var datasource = TableauDatasource.FromBytes(Encoding.UTF8.GetBytes(Tds), "Sales.tds").OrThrow(new Exception("not parsed"));

            Assert.Equal("SalesDs", datasource.RepositoryId.OrThrow(new Exception("no id")).Id);
            // Before Update, Caption is the named-connection caption, and DatabaseName and Server
            // come from its inner connection element.
            Assert.Equal(("old-server", "OldDb", "old-server"), (datasource.Caption, datasource.DatabaseName, datasource.Server));
            Assert.Equal(new[] { new DatasourceTable("dbo", "Sales"), new DatasourceTable("sales].x", "Region") }, datasource.Tables);

            datasource.Update(Warehouse);

            var named = NamedConnection(Encoding.UTF8.GetString(datasource.Data));
            var connection = named.Element("connection");
            Assert.Equal(("Warehouse", "wh.example", "Dw", "reader"),
                         ((string)named.Attribute("caption"), (string)connection.Attribute("server"), (string)connection.Attribute("dbname"), (string)connection.Attribute("username")));
            Assert.Equal(("Warehouse", "Dw", "wh.example"), (datasource.Caption, datasource.DatabaseName, datasource.Server));
            // Update changes only the connection details; the repository id read earlier is still
            // there.
            Assert.Equal("SalesDs", datasource.RepositoryId.OrThrow(new Exception("no id")).Id);
        }

        [Fact]
        public void A_tdsx_package_is_read_from_its_tds_entry_and_only_that_entry_is_rewritten()
        {
            byte[] package;
            using (var stream = new MemoryStream())
            {
                // leaveOpen is true and the zip is disposed before ToArray, because the archive
                // writes its central directory on dispose; reading the stream earlier would give
                // an incomplete package.
                using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
                {
                    using (var writer = new StreamWriter(zip.CreateEntry("Data/Extracts/Sales.hyper").Open())) writer.Write("extract");
                    using (var writer = new StreamWriter(zip.CreateEntry("Sales.tds").Open())) writer.Write(Tds);
                }
                package = stream.ToArray();
            }

            // The name ends in upper-case .TDSX and is still read as a package, so the extension
            // check ignores case.
            var datasource = TableauDatasource.FromBytes(package, "Sales.TDSX").OrThrow(new Exception("not parsed"));
            Assert.Equal("OldDb", datasource.DatabaseName);

            datasource.Update(Warehouse);

            using var updated = new ZipArchive(new MemoryStream(datasource.Data));
            string Read(string entry) { using var reader = new StreamReader(updated.GetEntry(entry).Open()); return reader.ReadToEnd(); }
            Assert.Equal("wh.example", (string)NamedConnection(Read("Sales.tds")).Element("connection").Attribute("server"));
            // The extract entry keeps its exact content, so entries other than the .tds are copied
            // unchanged.
            Assert.Equal("extract", Read("Data/Extracts/Sales.hyper"));
        }

        [Fact]
        public void A_tdsx_package_shows_the_warehouse_once_it_is_updated()
        {
            byte[] package;
            using (var stream = new MemoryStream())
            {
                using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
                    using (var writer = new StreamWriter(zip.CreateEntry("Sales.tds").Open())) writer.Write(Tds);
                package = stream.ToArray();
            }
            var datasource = TableauDatasource.FromBytes(package, "Sales.tdsx").OrThrow(new Exception("not parsed"));

            datasource.Update(Warehouse);

            Assert.Equal(("Warehouse", "Dw", "wh.example"), (datasource.Caption, datasource.DatabaseName, datasource.Server));
        }

        [Fact]
        public void Files_that_are_not_data_sources_give_nothing()
        {
            // The content is a valid .tds, but the .twb name alone makes FromBytes return nothing.
            Assert.True(TableauDatasource.FromBytes(Encoding.UTF8.GetBytes(Tds), "Sales.twb").None());
            using var stream = new MemoryStream();
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
                using (var writer = new StreamWriter(zip.CreateEntry("readme.txt").Open())) writer.Write("no tds");
            // A .tdsx package with no .tds entry also gives nothing rather than an error.
            Assert.True(TableauDatasource.FromBytes(stream.ToArray(), "Sales.tdsx").None());
        }

        /// <summary>
        /// Holds a Parameters data source without a connection, plus one published data source
        /// whose repository-location id SalesDs is what the mapping keys on. The worksheet refers
        /// to that data source by caption.
        /// </summary>
        private const string Workbook = @"<?xml version='1.0' encoding='utf-8' ?>
<workbook version='18.1'>
  <repository-location id='SalesWb' path='/workbooks' revision='1.0' />
  <datasources>
    <datasource hasconnection='false' inline='true' name='Parameters'><column name='[P]' /></datasource>
    <datasource caption='Sales' inline='true' name='sqlproxy.1'>
      <repository-location derived-from='http://old/datasources/SalesDs?rev=1.0' id='SalesDs' path='/datasources' revision='1.0' />
      <connection channel='http' class='sqlproxy' dbname='SalesDs' directory='/dataserver' port='80' server='old' />
    </datasource>
  </datasources>
  <worksheets>
    <worksheet name='Sheet 1'>
      <repository-location id='Sheet1' path='/workbooks/SalesWb' revision='' />
      <table><view><datasources><datasource caption='Sales' name='sqlproxy.1' /></datasources></view></table>
    </worksheet>
  </worksheets>
</workbook>";

        /// <summary>
        /// Maps the given original id to a data source captioned "Sales 2024" on server
        /// tableau.example, port 443, with new id Sales2024.
        /// </summary>
        private static Dictionary<OriginalDatasourceId, DatasourceMappingInfo> Mapping(string originalId) => new Dictionary<OriginalDatasourceId, DatasourceMappingInfo>
        {
            { new OriginalDatasourceId(originalId), new DatasourceMappingInfo("Sales 2024", "tableau.example", 443, new NewDatasourceId("Sales2024")) }
        };

        [Fact]
        public void A_workbook_is_pointed_at_the_published_data_sources()
        {
            var result = PublishedWorkbookUpdater.UpdateWorkbook(Workbook, Mapping("SalesDs"));

            // Match gives the XML on success; on failure the test stops with the joined errors.
            var workbook = XElement.Parse(result.Match(xml => xml, errors => throw new Exception(string.Join(", ", errors))));
            Assert.Null(workbook.Element("repository-location"));
            var datasources = workbook.Element("datasources").Elements("datasource").ToList();
            // The Parameters data source, which has no repository-location, must come out
            // text-identical.
            Assert.Equal(XElement.Parse(Workbook).Element("datasources").Elements().First().ToString(), datasources[0].ToString());
            var sales = datasources[1];
            Assert.Equal("Sales 2024", (string)sales.Attribute("caption"));
            var location = sales.Element("repository-location");
            // The id becomes the new id, while revision and derived-from are removed rather than
            // kept from the old location.
            Assert.Equal(("Sales2024", null, null), ((string)location.Attribute("id"), (string)location.Attribute("revision"), (string)location.Attribute("derived-from")));
            var connection = sales.Element("connection");
            // The connection now targets the published copy: dbname is the new id, and port and
            // channel change from 80 and http to 443 and https.
            Assert.Equal(("sqlproxy", "Sales2024", "tableau.example", "443", "https"),
                         ((string)connection.Attribute("class"), (string)connection.Attribute("dbname"), (string)connection.Attribute("server"), (string)connection.Attribute("port"), (string)connection.Attribute("channel")));
            var worksheet = workbook.Element("worksheets").Element("worksheet");
            // Worksheet-level repository-locations are removed too, and the worksheet's own data
            // source reference takes the new caption.
            Assert.Null(worksheet.Element("repository-location"));
            Assert.Equal("Sales 2024", (string)worksheet.Descendants("datasource").Single().Attribute("caption"));
        }

        [Fact]
        public void Every_data_source_that_cannot_be_mapped_is_reported_and_no_workbook_is_produced()
        {
            var workbook = XElement.Parse(Workbook);
            var datasources = workbook.Element("datasources");
            // Adds a local sqlserver data source with no repository-location, so it has nothing to
            // map by.
            datasources.Add(new XElement("datasource", new XAttribute("caption", "Local"), new XAttribute("name", "sqlserver.2"), new XElement("connection", new XAttribute("class", "sqlserver"))));

            var result = PublishedWorkbookUpdater.UpdateWorkbook(workbook.ToString(), Mapping("Other"));

            var errors = result.Match(xml => throw new Exception("updated"), e => e.Select(error => error.Match(
                location => "no location: " + location.DatasourceName,
                mapping => "no mapping: " + mapping.DatasourceName + " " + mapping.RepositoryId.Id))).ToList();
            // Both failures are collected in document order, the unmapped SalesDs first and the
            // location-less Local second, and no XML is produced. The Parameters data source adds
            // no error.
            Assert.Equal(new[] { "no mapping: Sales SalesDs", "no location: Local" }, errors);
        }
    }
}
