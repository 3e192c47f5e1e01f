/*
 * Converts an exception into a reportable error.
 */
using System;

namespace GarmeFen.Portal.Owin
{
    public interface IErrorReporting
    {
        ReportableError GetReportableError(Exception exception);
    }
}
