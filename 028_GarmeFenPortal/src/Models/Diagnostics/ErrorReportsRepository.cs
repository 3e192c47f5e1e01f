/*
 * Saves, lists, reads and deletes zip error reports in one App_Data folder, and every member
 * reaches that folder through the Folder property. GetByName returns the whole file read into
 * memory as a private IFile, or null when the file does not exist. Cleanup compares file write
 * times with the injected clock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using Ionic.Zip;
using Pelvazo.Time;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Models.Diagnostics
{
    /// <summary>
    /// Error reports are zip files in the portal's App_Data/ErrorReports folder, named after the report's shortened id;
    /// a report older than the error report age (days, a system setting) is deleted by DeleteOldErrorReports.
    /// </summary>
    public class ErrorReportsRepository : IErrorReportsRepository
    {
        private const string FolderName = "ErrorReports";
        private const string Extension = ".zip";

        private readonly IAppDataPathHelper _appDataPathHelper;
        private readonly ErrorReportAgeDays _errorReportAgeDays;
        private readonly IClock _clock;

        public ErrorReportsRepository(IAppDataPathHelper appDataPathHelper, ErrorReportAgeDays errorReportAgeDays, IClock clock)
        {
            _appDataPathHelper = appDataPathHelper;
            _errorReportAgeDays = errorReportAgeDays;
            _clock = clock;
        }

        /// <summary>
        /// The zip is saved under the folder and is not disposed here. Only the file name is
        /// returned, which is the same form ListAll yields and GetByName accepts.
        /// </summary>
        public string CreateErrorReport(string shortenedId, ZipFile zip)
        {
            var fileName = "ErrorReport_" + shortenedId + Extension;
            zip.Save(Path.Combine(Folder, fileName));
            return fileName;
        }

        /// <summary>
        /// Reports come newest first by last write time, and ToList reads the folder when this is
        /// called rather than when the caller enumerates.
        /// </summary>
        public IEnumerable<string> ListAll() =>
            new DirectoryInfo(Folder).GetFiles("*" + Extension)
                .OrderByDescending(file => file.LastWriteTimeUtc)
                .Select(file => file.Name)
                .ToList();

        public IFile GetByName(string fileName)
        {
            // Only a file of the folder itself: a name carrying a path reads as its last part.
            var path = Path.Combine(Folder, Path.GetFileName(fileName ?? string.Empty));
            return File.Exists(path) ? new ErrorReportFile(Path.GetFileName(path), File.ReadAllBytes(path)) : null;
        }

        public void DeleteOldErrorReports()
        {
            // With a setting of 30, a report last written 31 days before the clock's now is
            // deleted and one written 29 days before stays; the strict less-than keeps a report
            // written exactly at the cutoff.
            var oldest = _clock.UtcNow.AddDays(-_errorReportAgeDays.Value);
            foreach (var file in new DirectoryInfo(Folder).GetFiles("*" + Extension).Where(file => file.LastWriteTimeUtc < oldest))
            {
                file.Delete();
            }
        }

        /// <summary>
        /// The path is recomputed on every access, and CreateDirectory does nothing for an existing
        /// folder, so listing or cleanup before the first report sees an empty folder instead of
        /// failing.
        /// </summary>
        private string Folder
        {
            get
            {
                var folder = _appDataPathHelper.GetFilePath(FolderName);
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        private class ErrorReportFile : IFile
        {
            public ErrorReportFile(string fileName, byte[] data)
            {
                FileName = fileName;
                Data = data;
            }

            public string FileName { get; }

            public byte[] Data { get; }

            public string MimeType => "application/zip";
        }
    }
}
