/*
 * Wraps one license request's data with a timestamp and a success flag; ReportData starts as an
 * empty instance rather than null.
 */
using System;

namespace GalveDor.Core.Licensing
{
    public class LicenseReport
    {
        public LicenseRequestInformation ReportData = new LicenseRequestInformation();

        public DateTimeOffset Timestamp;

        public bool WasSuccessful;
    }
}
