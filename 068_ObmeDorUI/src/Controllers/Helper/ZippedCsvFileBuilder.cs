/*
 * Builds a zip holding one CSV entry named after the given file name. The entry's content is
 * produced by a write delegate when the zip is saved. It is a header line of formatted column
 * names, then one line per row, with each value formatted by its column's data type. Values are
 * joined with the format's delimiter, and each line ends with its newline.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Autofac.AttributeExtensions;

using Ionic.Zip;

using Pelvazo.Exceptions;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph.DataTypes;
using Pelvazo.Text;

namespace ObmeDor.UI.Controllers.Helper;

[SingleInstance(As = new[] { typeof(IZippedCsvFileBuilder) })]
public class ZippedCsvFileBuilder : IZippedCsvFileBuilder
    {
    public ZipFile CreateZippedCsvFile(string fileName, IDataTable dataTable, ICsvFormat csvFormat, ICsvValueFormatter csvValueFormatter)
        {
        ZipFile result = new ZipFile {Name = fileName + ".zip"};

        // The delegate runs when the zip is saved, so the data table must still be readable at
        // that point.
        result.AddEntry(fileName + ".csv", (_, stream) => WriteContent(stream, dataTable, csvFormat, csvValueFormatter));

        return result;
        }

    private static void WriteContent(Stream stream, IDataTable dataTable, ICsvFormat csvFormat, ICsvValueFormatter csvValueFormatter)
        {
        // The writing runs on a pool task while the caller blocks on it; GetResult rethrows a
        // failure from the task to the saving code.
        Task.Run(() =>
            {
            using StreamWriter writer = new StreamWriter(stream);
            writer.Write(CreateCsvLine(dataTable.Schema.Columns.Select(c => GetHeaderValue(c.ColumnName, csvValueFormatter)), csvFormat));

            foreach(IDataRow row in dataTable.Rows)
                {
                try
                    {
                    writer.Write(CreateCsvLine(row.Values.Select((v, i) => GetRowValue(dataTable.Schema, i, v, csvValueFormatter)), csvFormat));
                    }
                catch(Exception e)
                    {
                    // The line is built fully before Write, so a failed row writes nothing
                    // partial. Its exception text is written in its place unless AlwaysThrow
                    // demands the exception propagate.
                    if(e.AlwaysThrow())
                        {
                        throw;
                        }
                    writer.WriteLine(e);
                    }
                }
            }).ConfigureAwait(false).GetAwaiter().GetResult();
        }

    private static string GetHeaderValue(string name, ICsvValueFormatter csvValueFormatter)
        {
        // Header names are formatted as values of SqlStringDataType.Max, the same way as any cell
        // of that type.
        return csvValueFormatter.FormatValue(SqlStringDataType.Max, name);
        }

    private static string CreateCsvLine(IEnumerable<string> values, ICsvFormat csvFormat)
        {
        return string.Join(csvFormat.Delimiter.ToString(CultureInfo.InvariantCulture), values) + csvFormat.NewLine;
        }

    private static string GetRowValue(IDataTableSchema schema, int ordinal, object? value, ICsvValueFormatter csvValueFormatter)
        {
        try
            {
            return csvValueFormatter.FormatValue(schema[ordinal].DataType, value);
            }
        catch(Exception e)
            {
            // An unformattable value becomes "#" plus the exception type name and the raw value,
            // for example "#FormatException abc", and the rest of the row goes on.
            return $"#{e.GetType().Name} {value}";
            }
        }
    }
