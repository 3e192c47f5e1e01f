/*
 * Stores error reports: one is created from a shortened id and a zip archive and named by the
 * returned string; ListAll gives names, GetByName reads one back as an IFile, and old reports can
 * be deleted.
 */
using System.Collections.Generic;
using Ionic.Zip;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Models.Diagnostics
{
    public interface IErrorReportsRepository
    {
        string CreateErrorReport(string shortenedId, ZipFile zip);
        IEnumerable<string> ListAll();
        IFile GetByName(string fileName);
        void DeleteOldErrorReports();
    }
}
