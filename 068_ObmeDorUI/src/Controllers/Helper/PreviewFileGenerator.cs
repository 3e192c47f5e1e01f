/*
 * Turns a pending preview data task into an MVC download. On success the table is written as a
 * zipped CSV file named from a prefix, the preview name and the current UTC time. On failure an
 * error text file result comes back instead, except for exceptions that AlwaysThrow selects for
 * rethrowing. The two public overloads differ only in how they get the table and choose the
 * prefix, and the class is registered as a single instance.
 */
using Autofac.AttributeExtensions;
using Ionic.Zip;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Mvc;
using Pelvazo.Exceptions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using Pelvazo.Text;
using ObmeDor.UI.Helper.Preview;

namespace ObmeDor.UI.Controllers.Helper
{
    [SingleInstance(As = new[] { typeof(IPreviewFileGenerator) })]
    public class PreviewFileGenerator : IPreviewFileGenerator
    {
        private const string PreviewFileNamePrefix = "Preview";
        private const string PreviewFromSampleFileNamePrefix = "Preview (sampled)";

        private readonly IZippedCsvFileBuilder _zippedCsvFileBuilder;
        private readonly IZipFileStreamResultFactory _zipFileStreamResultFactory;
        private readonly IErrorTextFileResultFactory _errorTextFileResultFactory;

        public PreviewFileGenerator(
            IZippedCsvFileBuilder zippedCsvFileBuilder,
            IZipFileStreamResultFactory zipFileStreamResultFactory,
            IErrorTextFileResultFactory errorTextFileResultFactory)
        {
            _zippedCsvFileBuilder = zippedCsvFileBuilder;
            _zipFileStreamResultFactory = zipFileStreamResultFactory;
            _errorTextFileResultFactory = errorTextFileResultFactory;
        }

        public Task<ActionResult> GeneratePreviewFile(Task<SampledDataTable> dataTask, string previewName)
        {
            // Sampled data gets a prefix that depends on whether sampling was used.
            return GeneratePreviewFile(dataTask, t => t.DataTable, t => GenerateSampledPreviewFileName(t, previewName));
        }

        public Task<ActionResult> GeneratePreviewFile(Task<DataTableWithSourceColumns> dataTask, string previewName)
        {
            // Unsampled data always uses the plain Preview prefix.
            return GeneratePreviewFile(dataTask, t => t.DataTable, _ => GenerateFileName(PreviewFileNamePrefix, previewName));
        }

        private async Task<ActionResult> GeneratePreviewFile<TData>(Task<TData> dataTask, Func<TData, Core.Relational.IDataTable> getDataTable, Func<TData, string> getName)
        {
            TData data;

            try
            {
                data = await dataTask;
            }
            catch (Exception exception) when (exception.AlwaysThrow())
            {
                throw;
            }
            catch (Exception exception)
            {
                return _errorTextFileResultFactory.CreateErrorTextFileResult(exception);
            }

            var previewFormat = new PreviewCsvFormat();
            // The same PreviewCsvFormat instance configures both the builder and the value
            // formatter, so they agree on the format.
            var zipFile = _zippedCsvFileBuilder.CreateZippedCsvFile(getName(data), getDataTable(data), previewFormat, new PreviewCsvValueFormatter(previewFormat));
            return _zipFileStreamResultFactory.CreateResult(zipFile);
        }
        
        private static string GenerateSampledPreviewFileName(SampledDataTable dataTable, string previewName)
        {
            // The sampled prefix is chosen whenever PreviewedFromSample has any entry.
            bool showAsSampled = dataTable.PreviewedFromSample.Any();
            var prefix = showAsSampled ? PreviewFromSampleFileNamePrefix : PreviewFileNamePrefix;

            return GenerateFileName(prefix, previewName);
        }

        // Produces names shaped like "Preview - name - timestamp". Every part is escaped,
        // timestamp included, because the "u" format contains colons, which Windows file names do
        // not allow.
        private static string GenerateFileName(string prefix, string previewName)
        {
            return Enumerable.Empty<string>()
                .Append(prefix)
                .Append(previewName)
                .Append(DateTime.UtcNow.ToString("u"))
                .Select(part => part.EscapeForWindowsFileName())
                .Join(" - ");
        }
    }
}
