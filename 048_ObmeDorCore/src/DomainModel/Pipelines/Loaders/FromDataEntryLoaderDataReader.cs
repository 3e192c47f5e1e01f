/*
 * Turns a data entry loader's stored rows into a stream data table that uses the loader's source
 * schema columns, mapping each cell to a plain value. The rows come from a deferred LINQ
 * projection, so cells are converted only as the table is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [SingleInstance]
    public class FromDataEntryLoaderDataReader
    {
        public IStreamDataTable ReadData(IFromDataEntryLoader loader)
        {
            return new StreamDataTable(new StreamDataTableSchema(loader.SourceSchema.Columns),
                GetRows(loader));
        }

        private static IEnumerable<IDataRow> GetRows(IFromDataEntryLoader loader)
        {
            return loader.Data.Select(r => new DataRow(r.Select(DataTableCell)));
        }

        /// <summary>
        /// The date case becomes a DateTime of unspecified kind, the last case yields null, and the
        /// other cases yield their Value.
        /// </summary>
        private static object DataTableCell(DataEntryCell c) => c.Match<object>(
            cell => cell.Value,
            cell => cell.Date.ToDateTimeUnspecified(),
            cell => cell.Value,
            cell => cell.Value,
            cell => cell.Value,
            cell => cell.Value,
            _ => null
        );
    }
}
