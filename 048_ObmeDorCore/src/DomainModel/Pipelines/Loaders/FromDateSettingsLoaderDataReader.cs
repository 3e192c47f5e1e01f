/*
 * Produces a stream data table for a date settings loader, using the loader's source schema
 * columns. The loader's DateSettings generates the rows against that same schema, in the TZDB time
 * zone converted from the given BCL time zone id.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using GarmeFen.Core;
using ObmeDor.Core.Date;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Data;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [SingleInstance]
    public class FromDateSettingsLoaderDataReader
    {
        private readonly ITimeZoneProvider timeZoneProvider;

        public FromDateSettingsLoaderDataReader(ITimeZoneProvider timeZoneProvider)
        {
            this.timeZoneProvider = timeZoneProvider;
        }

        public IStreamDataTable ReadData(IFromDateSettingsLoader loader, BclTimeZoneId timeZoneId)
        {
            var schema = new StreamDataTableSchema(loader.SourceSchema.Columns);
            return new StreamDataTable(schema, GetRows(loader.DateSettings, timeZoneId, schema));
        }

        private IEnumerable<IDataRow> GetRows(DateSettings dateSettings, BclTimeZoneId timeZoneId, StreamDataTableSchema schema)
        {
            // The BCL id is converted here because DateSettings.GetRows takes the zone in TZDB
            // form.
            return dateSettings.GetRows(schema, this.timeZoneProvider.ToTzdbTimeZone(timeZoneId));
        }
    }
}
