// Stand-in for Windows Installer (not rebuilt here), part of the WixToolset.Dtf.WindowsInstaller stand-in: the
// database held in memory (tables of typed columns and rows, and the summary information) and its file form:
//   <MsiDatabase>
//     <SummaryInformation RevisionNumber="{...}" />
//     <Table Name="Property">
//       <Column Name="Property" Type="String" />      (Type: String, Integer or Stream)
//       <Row><Field Column="Property">ProductCode</Field>...</Row>   (a missing field is null; streams are base64)
//     </Table>
//   </MsiDatabase>
// The _Streams table (Name, Data) holds the database's embedded streams, as in a real package.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace WixToolset.Dtf.WindowsInstaller
{
    internal enum ColumnType
    {
        String,
        Integer,
        Stream
    }

    internal sealed class Column
    {
        public string Name;
        public ColumnType Type;
    }

    internal sealed class Table
    {
        public string Name;
        public readonly List<Column> Columns = new List<Column>();
        public readonly List<object[]> Rows = new List<object[]>();

        public int IndexOf(string columnName)
        {
            var index = Columns.FindIndex(c => c.Name == columnName);
            return index >= 0 ? index : throw new InstallerException($"Unknown column '{columnName}' in table '{Name}'.");
        }

        /// <summary>The value in the column's type: int, string or byte[]; null stays null.</summary>
        public object Coerce(int column, object value)
        {
            if (value == null) return null;
            switch (Columns[column].Type)
            {
                case ColumnType.Integer:
                    return Convert.ToInt32(value, CultureInfo.InvariantCulture);
                case ColumnType.Stream:
                    return value as byte[] ?? throw new InstallerException($"Column '{Columns[column].Name}' takes a stream.");
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }

    internal sealed class MsiFile
    {
        public readonly List<Table> Tables = new List<Table>();
        public string RevisionNumber;

        public Table Table(string name)
            => Tables.FirstOrDefault(t => t.Name == name) ?? throw new InstallerException($"Unknown table '{name}'.");

        public static MsiFile Load(string path)
        {
            var file = new MsiFile();
            var root = XDocument.Load(path).Root;
            file.RevisionNumber = (string)root.Element("SummaryInformation")?.Attribute("RevisionNumber");
            foreach (var tableElement in root.Elements("Table"))
            {
                var table = new Table { Name = (string)tableElement.Attribute("Name") };
                foreach (var column in tableElement.Elements("Column"))
                    table.Columns.Add(new Column { Name = (string)column.Attribute("Name"), Type = (ColumnType)Enum.Parse(typeof(ColumnType), (string)column.Attribute("Type")) });
                foreach (var rowElement in tableElement.Elements("Row"))
                {
                    var row = new object[table.Columns.Count];
                    foreach (var field in rowElement.Elements("Field"))
                    {
                        var index = table.IndexOf((string)field.Attribute("Column"));
                        row[index] = table.Columns[index].Type == ColumnType.Stream ? Convert.FromBase64String(field.Value) : table.Coerce(index, field.Value);
                    }
                    table.Rows.Add(row);
                }
                file.Tables.Add(table);
            }
            file.EnsureStreamsTable();
            return file;
        }

        public void Save(string path)
        {
            var root = new XElement("MsiDatabase", new XElement("SummaryInformation", new XAttribute("RevisionNumber", RevisionNumber ?? "")));
            foreach (var table in Tables)
            {
                var tableElement = new XElement("Table", new XAttribute("Name", table.Name),
                    table.Columns.Select(c => new XElement("Column", new XAttribute("Name", c.Name), new XAttribute("Type", c.Type))));
                foreach (var row in table.Rows)
                    tableElement.Add(new XElement("Row", table.Columns.Select((c, i) => row[i] == null ? null
                        : new XElement("Field", new XAttribute("Column", c.Name), row[i] is byte[] bytes ? Convert.ToBase64String(bytes) : Convert.ToString(row[i], CultureInfo.InvariantCulture)))));
                root.Add(tableElement);
            }
            new XDocument(root).Save(path);
        }

        /// <summary>Writes each table as an .idt text file and each stream into a folder named after its table.</summary>
        public void ExportAll(string directoryPath)
        {
            Directory.CreateDirectory(directoryPath);
            foreach (var table in Tables)
            {
                // The type line always writes s0, i4 or v0, and the third line names only the
                // first column as the key, unlike a Windows Installer export, which gives each
                // column's size and nullability (upper case when nullable) and lists every primary
                // key column. Stream files are likewise named by the first column's value alone.
                var lines = new List<string>
                {
                    string.Join("\t", table.Columns.Select(c => c.Name)),
                    string.Join("\t", table.Columns.Select(c => c.Type == ColumnType.Integer ? "i4" : c.Type == ColumnType.Stream ? "v0" : "s0")),
                    table.Name + "\t" + table.Columns[0].Name
                };
                foreach (var row in table.Rows)
                {
                    var key = Convert.ToString(row[0], CultureInfo.InvariantCulture);
                    lines.Add(string.Join("\t", row.Select((value, i) =>
                    {
                        if (!(value is byte[] bytes)) return Convert.ToString(value, CultureInfo.InvariantCulture);
                        Directory.CreateDirectory(Path.Combine(directoryPath, table.Name));
                        File.WriteAllBytes(Path.Combine(directoryPath, table.Name, key), bytes);
                        return key;
                    })));
                }
                File.WriteAllLines(Path.Combine(directoryPath, table.Name + ".idt"), lines);
            }
        }

        private void EnsureStreamsTable()
        {
            if (Tables.Any(t => t.Name == "_Streams")) return;
            var streams = new Table { Name = "_Streams" };
            streams.Columns.Add(new Column { Name = "Name", Type = ColumnType.String });
            streams.Columns.Add(new Column { Name = "Data", Type = ColumnType.Stream });
            Tables.Add(streams);
        }
    }

    public class InstallerException : Exception
    {
        public InstallerException(string message) : base(message)
        {
        }
    }
}
