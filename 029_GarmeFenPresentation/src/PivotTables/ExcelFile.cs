using GarmeFen.Core.Resources;
using Pelvazo.Text;

namespace GarmeFen.Presentation.PivotTables
{
    /// <summary>
    /// An Excel workbook download named after the resource it shows.
    /// </summary>
    public abstract class ExcelFile : IFile
    {
        public const string ExcelMimeType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";

        protected abstract string ResourceName { get; }

        public string FileName => ResourceName.EscapeForWindowsFileName() + ".xlsx";

        public abstract byte[] Data { get; }

        public string MimeType => ExcelMimeType;
    }
}
