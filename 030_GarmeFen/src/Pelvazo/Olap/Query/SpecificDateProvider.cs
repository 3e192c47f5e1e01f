/*
 * An ICurrentQueryDateProvider that always returns the date given to its constructor and ignores
 * the requested zone.
 */
using System;
using NodaTime;

namespace Pelvazo.Olap.Query
{
    public class SpecificDateProvider : ICurrentQueryDateProvider
    {
        DateTime _date;

        public SpecificDateProvider(DateTime date)
        {
            this._date = date;
        }

        public DateTime CurrentDate(DateTimeZone zone)
        {
            return _date;
        }
    }
}
