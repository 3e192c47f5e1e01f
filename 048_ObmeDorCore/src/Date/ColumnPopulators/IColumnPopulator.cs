/*
 * Declares the columns it fills, then writes their values into one data row for a given date and
 * time zone. The stream table schema is passed in alongside the row.
 */
using NodaTime;
using System.Collections.Generic;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;

namespace ObmeDor.Core.Date.ColumnPopulators
{
    public interface IColumnPopulator
    {
        IEnumerable<IColumn> Columns { get; }
        void Populate(IDataRow row, IStreamDataTableSchema tableSchema, LocalDate date, DateTimeZone timeZone);
    }
}
