/*
 * Reads and edits Tableau data source XML and the .tdsx zip packages that hold it. Lenses from
 * PublishedDatasource are composed here so that getters reach the first named-connection and
 * setters write back through it, returning new elements. createDatasourceInfo gathers the summary
 * that TableauDatasourceImpl exposes, and update points the connection at a warehouse. The zip
 * helpers pull out or rewrite the .tds entry inside a package.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using FSharp.Data.Runtime.BaseTypes;
using Ionic.Zip;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Pelvazo.Collections;
using ObmeDor.Tableau.Extensions;
using Lens = System.Tuple<Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>, Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, Microsoft.FSharp.Core.FSharpFunc<FSharp.Data.Runtime.BaseTypes.XmlElement, FSharp.Data.Runtime.BaseTypes.XmlElement>>>;

namespace ObmeDor.Tableau
{
    public static partial class TableauDatasource
    {
        /// <summary>
        /// An Aether lens is a getter and setter pair. &gt;-&gt; composes two of them so that get
        /// reads through outer and then inner, while set rebuilds the inner part and writes it back
        /// through outer.
        /// </summary>
        private static Tuple<FSharpFunc<XmlElement, T>, FSharpFunc<T, FSharpFunc<XmlElement, XmlElement>>> Compose<T>(
            Lens outer,
            Tuple<FSharpFunc<XmlElement, T>, FSharpFunc<T, FSharpFunc<XmlElement, XmlElement>>> inner) =>
            Aether.Compose.Lens.op_GreaterMinusGreater<XmlElement, T, XmlElement>(Aether.Compose.Lens.Lens, inner).Invoke(outer);

        /// <summary>
        /// From the data source to its (first) "named-connection" element.
        /// </summary>
        private static Lens NamedConnectionLens =>
            Compose(PublishedDatasource.Datasource.Connection, PublishedDatasource.Connection.NamedConnection);

        /// <summary>
        /// Turns any named-connection property lens into one that starts from the whole data source
        /// element.
        /// </summary>
        private static Tuple<FSharpFunc<XmlElement, T>, FSharpFunc<T, FSharpFunc<XmlElement, XmlElement>>> NamedConnectionPart<T>(
            Tuple<FSharpFunc<XmlElement, T>, FSharpFunc<T, FSharpFunc<XmlElement, XmlElement>>> part) =>
            Compose(NamedConnectionLens, part);

        /// <summary>
        /// Parses XML text into the FSharp.Data element that the lenses work on; malformed XML
        /// throws.
        /// </summary>
        internal static XmlElement parseDatasource(string xml) => XmlElement.Create(new StringReader(xml));

        /// <summary>
        /// Active pattern (|HasExtension|_|): Some when the file name ends with the extension,
        /// ignoring case.
        /// </summary>
        internal static FSharpOption<Unit> HasExtension(string extension, string filename) =>
            filename != null && filename.EndsWith(extension, StringComparison.OrdinalIgnoreCase)
                ? FSharpOption<Unit>.Some(null)
                : null;

        /// <summary>
        /// Repository id, named-connection caption, database, server and the "[schema].[table]"
        /// tables of every relation in the data source's connection.
        /// </summary>
        internal static TableauDatasourceSummary createDatasourceInfo(XmlElement datasource)
        {
            // This is None when the data source has no repository-location. Otherwise the
            // location's id is read and wrapped as a RepositoryId.
            var repositoryId = OptionModule.Map(
                RepositoryIdFunc.Instance,
                OptionModule.Map(PublishedDatasource.RepositoryLocation.Id.Item1, PublishedDatasource.Datasource.RepositoryLocation.Item1.Invoke(datasource)));
            // The connection element that the table search below starts from, read with the lens's
            // getter.
            var connection = PublishedDatasource.Datasource.Connection.Item1.Invoke(datasource);
            // Every relation at any depth that names a table, the connection itself included, is
            // parsed into tables. Distinct, using DatasourceTable's own equality, lists a table
            // named by several relations only once.
            var tables = connection.XElement
                .DescendantsAndSelf("relation")
                .Where(relation => relation.Attribute("table") != null)
                .SelectMany(relation => ParseDatasourceTablesFunc.Instance.Invoke(GetTableAttributeFunc.Instance.Invoke(XmlElement.Create(relation))))
                .Distinct();
            // Caption, database and server are read through the named-connection lens, so they
            // come from the first named-connection only.
            return new TableauDatasourceSummary(
                Option.toMaybe(repositoryId),
                NamedConnectionPart(PublishedDatasource.NamedConnection.Caption).Item1.Invoke(datasource),
                NamedConnectionPart(PublishedDatasource.NamedConnection.DatabaseName).Item1.Invoke(datasource),
                NamedConnectionPart(PublishedDatasource.NamedConnection.Server).Item1.Invoke(datasource),
                ListModule.OfSeq(tables));
        }

        /// <summary>
        /// Points the data source's named connection at the warehouse: server, database, user
        /// and caption. The element passed in is left unchanged.
        /// </summary>
        internal static XmlElement update(DatasourceWarehouseInformation info, XmlElement datasource)
        {
            // Each setter returns a new element, so every step must take the previous result.
            // Starting again from datasource would drop the earlier edits.
            var updated = NamedConnectionPart(PublishedDatasource.NamedConnection.Server).Item2.Invoke(info.Server).Invoke(datasource);
            updated = NamedConnectionPart(PublishedDatasource.NamedConnection.DatabaseName).Item2.Invoke(info.DatabaseName).Invoke(updated);
            // The username setter takes an option, hence Some; the server, database and caption
            // setters take plain values.
            updated = NamedConnectionPart(PublishedDatasource.NamedConnection.Username).Item2.Invoke(FSharpOption<string>.Some(info.Username)).Invoke(updated);
            return NamedConnectionPart(PublishedDatasource.NamedConnection.Caption).Item2.Invoke(info.Caption).Invoke(updated);
        }

        /// <summary>
        /// The .tds inside a .tdsx package, with its entry name; None when there is none.
        /// </summary>
        internal static FSharpOption<Tuple<string, string>> extractTdsFileFromTdsx(byte[] data)
        {
            // The zip is disposed at the end of the using, so the entry is read inside Map while
            // the archive is still open. When getTdsEntry gives None, the result is None and
            // nothing is read.
            using (var zip = ZipFile.Read(new MemoryStream(data)))
            {
                return OptionModule.Map(
                    FuncConvert.FromFunc<ZipEntry, Tuple<string, string>>(entry =>
                    {
                        using (var reader = new StreamReader(entry.OpenReader(), Encoding.UTF8))
                            return Tuple.Create(reader.ReadToEnd(), entry.FileName);
                    }),
                    getTdsEntry(zip));
            }
        }

        /// <summary>
        /// The package with the text of one entry replaced by update of it.
        /// </summary>
        internal static byte[] updateZipEntry(byte[] zipData, string entryName, FSharpFunc<string, string> update)
        {
            // The package is read from memory and saved to a separate stream, so the result is a
            // new array.
            using (var zip = ZipFile.Read(new MemoryStream(zipData)))
            {
                string entryText;
                // The whole entry is read as UTF-8 before UpdateEntry replaces its content.
                using (var reader = new StreamReader(zip[entryName].OpenReader(), Encoding.UTF8))
                    entryText = reader.ReadToEnd();
                // The new text is stored UTF-8 encoded under the same entry name, and the other
                // entries are kept.
                zip.UpdateEntry(entryName, update.Invoke(entryText), Encoding.UTF8);
                var output = new MemoryStream();
                zip.Save(output);
                // ToArray returns the whole saved package, whatever the stream's position.
                return output.ToArray();
            }
        }

        internal sealed partial class UpdateWarehouseFunc
        {
            /// <summary>
            /// Wraps update as an F# function over the stored warehouse info, so it can be passed
            /// where a data source transform is expected.
            /// </summary>
            public override XmlElement Invoke(XmlElement datasource) => update(info, datasource);
        }

        internal partial class TableauDatasourceImpl
        {
            /// <summary>
            /// Holds the data source type and its precomputed summary; the interface members below
            /// read only the summary.
            /// </summary>
            internal TableauDatasourceImpl(TableauDatasourceType dsType, TableauDatasourceSummary summary)
            {
                _dsType = dsType;
                _summary = summary;
            }

            /// <summary>
            /// Each property returns the summary's value, and nothing is read again from the XML.
            /// </summary>
            Maybe<RepositoryId> ITableauDatasource.RepositoryId => _summary.RepositoryId;
            string ITableauDatasource.Caption => _summary.Caption;
            string ITableauDatasource.DatabaseName => _summary.DatabaseName;
            string ITableauDatasource.Server => _summary.Server;
            IEnumerable<DatasourceTable> ITableauDatasource.Tables => _summary.Tables;
        }
    }
}
